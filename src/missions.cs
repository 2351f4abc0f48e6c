/*
 * Keeps fourteen integer mission slots parsed from a '*'-joined chain: ten mission values followed
 * by four bonus values. updatemissions fills the slots from missionschain, generateoutcome builds
 * the winning chain for the selected mission and sets its XP reward, and outcomewin and
 * outcomelose serialize the slots back in the same order. generateoutcome changes the slots only
 * for the length of its outcomewin call and restores them afterwards.
 */
using System;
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

public class missions : MonoBehaviour
{

	/// <summary>
	/// Input for updatemissions: at least fourteen '*'-separated integers, read in the order mone
	/// through mten, then bonusone through bonusfour.
	/// </summary>
	public string missionschain;
	public string missionswin;
	public string missionslose;

	public int missionxp;

	/// <summary>
	/// Mission number from 1 to 10; any other value leaves missionswin unchanged and grants no XP.
	/// </summary>
	public int selectedmission;

	/// <summary>
	/// oldval and oldnext hold the selected slot and the slot after it while generateoutcome swaps
	/// in its outcome values.
	/// </summary>
	public int oldval;
	public int oldnext;

	public int mone;
	public int mtwo;
	public int mthree;
	public int mfour;
	public int mfive;
	public int msix;
	public int mseven;
	public int meight;
	public int mnine;
	public int mten;

	public int bonusone;
	public int bonustwo;
	public int bonusthree;
	public int bonusfour;

	private int tempxp;

	public void BloxEvent(String ChiEvent)
	{
		plyBlox ply = GetComponent<plyBlox>();
		ply.RunEvent(ChiEvent);
	}

	/// <summary>
	/// Fewer than fourteen fields makes an index past the array throw, and a non-numeric field
	/// makes Int32.Parse throw, so the "updatestatus" event is raised only after all fourteen slots
	/// parse.
	/// </summary>
	public void updatemissions()
	{
		string[] stringChain = missionschain.Split('*');
		mone = Int32.Parse(stringChain[0]);
		mtwo = Int32.Parse(stringChain[1]);
		mthree = Int32.Parse(stringChain[2]);
		mfour = Int32.Parse(stringChain[3]);
		mfive = Int32.Parse(stringChain[4]);
		msix = Int32.Parse(stringChain[5]);
		mseven = Int32.Parse(stringChain[6]);
		meight = Int32.Parse(stringChain[7]);
		mnine = Int32.Parse(stringChain[8]);
		mten = Int32.Parse(stringChain[9]);
		bonusone = Int32.Parse(stringChain[10]);
		bonustwo = Int32.Parse(stringChain[11]);
		bonusthree = Int32.Parse(stringChain[12]);
		bonusfour = Int32.Parse(stringChain[13]);
		BloxEvent("updatestatus");
	}

	/// <summary>
	/// For the selected mission it sets that slot to 2 and the following slot to 1, writes
	/// missionswin with those values, then restores both slots. XP is granted only if the selected
	/// slot held 1 before the call. Example: selectedmission 3 with mthree 1 gives a chain whose
	/// third value is 2 and fourth is 1, and missionxp 2500.
	/// </summary>
	public void generateoutcome()
	{
		missionxp = 0;
		tempxp = 0;

		if(selectedmission == 1)
		{
			oldval = mone;
			oldnext = mtwo;
			mone = 2;
			mtwo = 1;
			outcomewin();
			mone = oldval;
			mtwo = oldnext;
			tempxp = 800;
		}
		else if(selectedmission == 2)
		{
			oldval = mtwo;
			oldnext = mthree;
			mtwo = 2;
			mthree = 1;
			outcomewin();
			mtwo = oldval;
			mthree = oldnext;
			tempxp = 1500;
		}
		else if(selectedmission == 3)
		{
			oldval = mthree;
			oldnext = mfour;
			mthree = 2;
			mfour = 1;
			outcomewin();
			mthree = oldval;
			mfour = oldnext;
			tempxp = 2500;
		}
		else if(selectedmission == 4)
		{
			oldval = mfour;
			oldnext = mfive;
			mfour = 2;
			mfive = 1;
			outcomewin();
			mfour = oldval;
			mfive = oldnext;
			tempxp = 3500;
		}
		else if(selectedmission == 5)
		{
			oldval = mfive;
			oldnext = msix;
			mfive = 2;
			msix = 1;
			outcomewin();
			mfive = oldval;
			msix = oldnext;
			tempxp = 5000;
		}
		else if(selectedmission == 6)
		{
			oldval = msix;
			oldnext = mseven;
			msix = 2;
			mseven = 1;
			outcomewin();
			msix = oldval;
			mseven = oldnext;
			tempxp = 7000;
		}
		else if(selectedmission == 7)
		{
			oldval = mseven;
			oldnext = meight;
			mseven = 2;
			meight = 1;
			outcomewin();
			mseven = oldval;
			meight = oldnext;
			tempxp = 9000;
		}
		else if(selectedmission == 8)
		{
			oldval = meight;
			oldnext = mnine;
			meight = 2;
			mnine = 1;
			outcomewin();
			meight = oldval;
			mnine = oldnext;
			tempxp = 15000;
		}
		else if(selectedmission == 9)
		{
			oldval = mnine;
			oldnext = mten;
			mnine = 2;
			mten = 1;
			outcomewin();
			mnine = oldval;
			mten = oldnext;
			tempxp = 20000;
		}
		else if(selectedmission == 10)
		{
			// Mission 10 has no following slot, so only mten is swapped.
			oldval = mten;
			mten = 2;
			outcomewin();
			mten = oldval;
			tempxp = 30000;
		}

		// oldval persists between calls, so an out-of-range selectedmission can reuse a previous
		// mission's oldval; tempxp is reset above, so that call still grants no XP.
		if(oldval == 1)
		{
			missionxp = tempxp;
		}
	}

	/// <summary>
	/// Field order here must match the parse order in updatemissions so the chain can round-trip.
	/// </summary>
	public void outcomewin()
	{
		missionswin = string.Join("*", new string[] { mone.ToString(),mtwo.ToString(),mthree.ToString(),mfour.ToString(),mfive.ToString(),msix.ToString(),mseven.ToString(),meight.ToString(),mnine.ToString(),mten.ToString(),bonusone.ToString(),bonustwo.ToString(),bonusthree.ToString(),bonusfour.ToString() });
	}

	/// <summary>
	/// Serializes the slots exactly as they stand, with no swaps, into missionslose.
	/// </summary>
	public void outcomelose()
	{
		missionslose = string.Join("*", new string[] { mone.ToString(),mtwo.ToString(),mthree.ToString(),mfour.ToString(),mfive.ToString(),msix.ToString(),mseven.ToString(),meight.ToString(),mnine.ToString(),mten.ToString(),bonusone.ToString(),bonustwo.ToString(),bonusthree.ToString(),bonusfour.ToString() });
	}
}
