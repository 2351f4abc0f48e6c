using UnityEngine;

public class utilites : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

    void OnEnable()
    {

        Debug.Log(Screen.resolutions.Length);

        // Needs at least one entry in Screen.resolutions; an empty array makes this index throw.
        Debug.Log(Screen.resolutions[0]);

        for (var i = 0; i < Screen.resolutions.Length; i++)
        {

            Debug.Log(Screen.resolutions[i]);
        }

        Debug.Log(Screen.width);
        Debug.Log(Screen.height);
        Debug.Log(Screen.currentResolution);


    }
	
	// Update is called once per frame
	void Update () {

	
	
	}
}
