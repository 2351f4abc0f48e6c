/*
 * Polls every frame whether the on-screen keyboard is shown and mirrors that into keyboardpresent
 * for other scripts to read.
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

public class mykeyboard : MonoBehaviour
{

	public bool keyboardpresent;

	void Update()
	{
	    if(TouchScreenKeyboard.visible == true)
        {
	        keyboardpresent=true;
	        // Set on every visible frame so the text box shown above the touch keyboard stays
	        // hidden on platforms that support it.
	        TouchScreenKeyboard.hideInput = true;
        }
        else
        {
	        keyboardpresent=false;
        }
    }

}
