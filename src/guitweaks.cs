using UnityEngine;
using UnityEngine.EventSystems;

public class guitweaks : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Needs an EventSystem in the scene; while over UI, mouse input counts as handled.
		if( EventSystem.current.IsPointerOverGameObject() )
		{
		plyGame.plyInput.MouseInputHandled = true;
		Debug.Log("Pointer handled!");
		}
	}
}
