/*
 * Each method stores a random roll in a public field; integer Range excludes its upper bound. Both
 * ability and boost loot write to quantity, so the later call wins.
 */
using System;
using UnityEngine;

public class getlucky : MonoBehaviour
{
public int lootchance;
public int maxloot;
public int regularloot;
public int reducedloot;
public int quantity;

public void GetChance()
{
// Yields 1 to 100, so a value at or below N holds with a chance of N percent; maxloot gets 1–6,
// regularloot 1–5 and reducedloot 3 or 4.
lootchance = UnityEngine.Random.Range(1, 101);
}
public void GetFullLoot()
{
maxloot = UnityEngine.Random.Range(1, 7);
}
public void GetLoot()
{
regularloot = UnityEngine.Random.Range(1, 6);
}
public void GetReducedLoot()
{
reducedloot = UnityEngine.Random.Range(3, 5);
}
public void GetAbilitiesLoot()
{
quantity = UnityEngine.Random.Range(5, 11);
}
public void GetBoostsLoot()
{
quantity = UnityEngine.Random.Range(3, 9);
}
}
