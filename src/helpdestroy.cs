/*
 * Destroys the given GameObject; Unity removes it after the current frame's Update loop.
 */
using UnityEngine;

public class helpdestroy : MonoBehaviour {
	
	public void DestroyTarget(GameObject theunit)
	{
	Object.Destroy( theunit );
	}
	}
