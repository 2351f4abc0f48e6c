/*
 * Opens fixed external pages with Application.OpenURL, one public method per page, so UI buttons
 * can link to them.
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

public class policies : MonoBehaviour
{

    public void opentos()
    {
	    // OpenURL hands the address to the operating system, which picks the app to open it in.
	    Application.OpenURL("https://www.playsite.example/termsofservice.php");
    }

    public void openprivacy()
    {
	    Application.OpenURL("https://www.playsite.example/privacypolicy.php");
    }

    public void opentlg()
    {
	    Application.OpenURL("https://www.studio.example");
    }

    public void openhvz()
    {
	    Application.OpenURL("https://www.playsite.example");
    }

    public void openfacebook()
    {
	    Application.OpenURL("https://www.facebook.com/examplepage/");
    }

    public void updategame()
    {
	    // The market: scheme is opened by the device's app store on Android.
	    Application.OpenURL("market://details?id=com.example.game");
    }
}
