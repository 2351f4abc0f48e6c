/*
 * Sets adjustinput each frame to true only while this object's InputField has focus and the touch
 * keyboard is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using plyBloxKit;
using UnityEngine.Advertisements;
using DarkTonic.MasterAudio;
using DG.Tweening;
using FSG.MeshAnimator;
using plyGame;
using plyRPG;
using plyCommon;
using plyPool;
using MyBox;
using Easy.Events.Goodies;
using Easy.Events;
using EasyMobile;

public class mykeyplus : MonoBehaviour
{

	public bool adjustinput;

	void Update()
	{
	    // Looks up the InputField every frame, so one must be attached to the same GameObject.
	    if(GetComponent<InputField>().isFocused && TouchScreenKeyboard.visible==true)
        {
	        adjustinput=true;
        }
        else
        {
	        adjustinput=false;
        }
    }
}
