/*
 * Turns player state into plyBlox events: ApocReroll posts an account and a utility value to the
 * game server and reports success or failure as an event, CheckThisOut mirrors whether checkme is
 * assigned into gotobject, and MoreScore maps intutility to a tiered bonus in intutiltwo. comtype
 * picks between the two server bases, and the public fields act as the shared inputs and outputs
 * that the plyBlox graph reads and writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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

public class minitasks : MonoBehaviour
{
	/// <summary>
	/// urln is the base used for comtype 0 and for any unrecognised comtype; urls is used only for
	/// comtype 1.
	/// </summary>
	private String urln = "http://gamedata.example/wcontent.php?";
	private String urls = "https://gamedata.example/wcontent.php?";

	public int comtype;

	public int playerfaction;

	public Int32 idaccount;

	public Int32 intutility;

	public int intutiltwo;

	public bool gotobject;

	public GameObject checkme;

	/// <summary>
	/// Looks up the plyBlox component on every call, so a plyBlox must sit on the same GameObject
	/// or the RunEvent call fails.
	/// </summary>
	public void BloxEvent(String ChiEvent)
	{
		plyBlox ply = GetComponent<plyBlox>();
		ply.RunEvent(ChiEvent);
	}

	/// <summary>
	/// Runs as a coroutine; the server's response body is never read, only whether the request
	/// failed, so the plyBlox graph sees "earlyerror" or "goodluck" and nothing else.
	/// </summary>
	IEnumerator ApocReroll()
	{
		String finalurl;

		if(comtype==0)
		{
			finalurl = urln+"request=3";
		}
		else if(comtype==1)
		{
			finalurl = urls+"request=3";
		}
		else
		{
			finalurl = urln+"request=3";
		}

		// The form carries idaccount as "pl", intutility as "mn" and a constant 0 as "cr"; all
		// three are sent as form fields of a POST.
		WWWForm form = new WWWForm();
		form.AddField("pl",idaccount);
		form.AddField("mn",intutility);
		form.AddField("cr",0);

		UnityWebRequest www = UnityWebRequest.Post(finalurl,form);

		yield return www.SendWebRequest();

		// Network failures and HTTP error status codes both end in the same "earlyerror" event.
		if ( www.isNetworkError || www.isHttpError)
		{
			BloxEvent("earlyerror");
		}
		else
		{
			BloxEvent("goodluck");
        }
		// The request is disposed after the event runs, so event handlers must not expect to reach
		// it.
		www.Dispose();
    }

    public void CheckThisOut()
    {
	    // Unity's overloaded == treats a destroyed object as null, so gotobject also turns false
	    // once checkme is destroyed.
	    if(checkme!=null)
        {
	        gotobject=true;
        }
        else
        {
	        gotobject=false;
        }
    }

	/// <summary>
	/// Returns nothing; the result is left in intutiltwo for the caller to read.
	/// </summary>
	public void MoreScore(int faction)
	{
		// Cleared first so any faction other than 1 or 2, or an intutility below 1000, leaves a
		// bonus of 0.
		intutiltwo=0;
		if(faction==1)
		{
			// Tiers are checked from the highest down so the first match wins; for example
			// intutility 12500 gives 3000 here.
			if(intutility >= 12000)
			{
				intutiltwo = 3000;
			}
			else if(intutility >= 10000)
			{
				intutiltwo = 2000;
			}
			else if(intutility >= 7000)
			{
				intutiltwo = 1500;
			}
			else if(intutility >= 4000)
			{
				intutiltwo = 1000;
			}
			else if(intutility >= 1000)
			{
				intutiltwo = 500;
			}
		}
		else if(faction==2)
		{
			// Only the top tier differs from faction 1: 13500 instead of 12000, so intutility
			// 12500 gives 2000 for faction 2 but 3000 for faction 1.
			if(intutility >= 13500)
			{
				intutiltwo = 3000;
			}
			else if(intutility >= 10000)
			{
				intutiltwo = 2000;
			}
			else if(intutility >= 7000)
			{
				intutiltwo = 1500;
			}
			else if(intutility >= 4000)
			{
				intutiltwo = 1000;
			}
			else if(intutility >= 1000)
			{
				intutiltwo = 500;
			}
		}
	}
}
