/*
 * On start, tweens this object to targetlocation over timetogo seconds, with snapping turned off.
 */
using UnityEngine;
using DG.Tweening;



public class rocketman : MonoBehaviour
{

    public float timetogo;
    public Vector3 targetlocation;

    void Start()
    {

        DOTween.Init();

		transform.DOMove(targetlocation, timetogo, false);		

    }



}
