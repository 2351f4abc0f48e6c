using UnityEngine;

public class gfxinit : MonoBehaviour {
	public int framerate;
	// Use this for initialization
	 void Awake()
	{
	// Runs in Awake, before any Start; -1 keeps the platform default.
	Application.targetFrameRate = framerate;
	}
	
	void Start () {
	
	}
	
}
