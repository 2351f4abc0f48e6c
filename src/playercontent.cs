/*
 * Loads a player's recent battles and revenge target from the content server and reports results
 * as plyBlox events. getMatches fills five parallel arrays, one slot per battle, and
 * updateCurrentMatch copies one slot into the "current" fields for display. getRevenge looks up
 * the profile named by revenge. Both run as coroutines and keep the raw reply in kecode.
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

public class playercontent : MonoBehaviour
{
    private String urln = "http://gamedata.example/contentdata.php?";
    private String urls = "https://gamedata.example/contentdata.php?";

    /// <summary>
    /// These parallel arrays share an index: slot i in each describes the same battle, and all hold
    /// five entries.
    /// </summary>
    public int[] idbattle = new int[5];
    public int[] attacker = new int[5];
    public int[] defender = new int[5];
    public int[] winner = new int[5];
    public String[] attackername = new String[5];
    public String[] enemyname = new String[5];
    public float[] battletime = new float[5];
    public float[] battledate = new float[5];

    /// <summary>
    /// 1 picks the secure base; any other value uses the plain one.
    /// </summary>
    public int comtype;

    public int playerid;
    public int totalmatches;
    public int curentidbattle;
    public int currentattacker;
    public int currentdefender;
    public int currentwinner;
    public String currentattackername;
    public String currentenemyname;
    public float currentbattletime;
    public float currentbattledate;

    public int revenge;
    public String[] revdata=new String[5];
    public String revprofilename;
    public int revlevel;
    public int revpower;

    public String kecode;

    public void BloxEvent(String ChiEvent)
	{
		plyBlox ply = GetComponent<plyBlox>();
		ply.RunEvent(ChiEvent);
	}

    IEnumerator getMatches()
    {

        String finalurl;

        if(comtype==0)
        {
            finalurl = urln+"request=1";
        }
        else if(comtype==1)
        {
            finalurl = urls+"request=1";
        }
        else
        {
            finalurl = urln+"request=1";
        }

        WWWForm form = new WWWForm();
        form.AddField("pi",playerid);

        WWW download = new WWW(finalurl,form);
        
        yield return download;

        if(!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("mainerror");
        }
        else
        {
           // Expected reply: a count, '+', then '*'-separated rows of '|'-separated fields; "NO
           // BASE!" as the first part means no matches.
           kecode=download.text;
           String[] coretext = new String[2];
           String[] rowtext = new String[5];
           String[] sectiontext = new String[9];
           coretext=download.text.Split('+');
           totalmatches=0;
           if(coretext[0]!="NO BASE!")
           {
               totalmatches=Int32.Parse(coretext[0]);
               rowtext=coretext[1].Split('*');
               // The count is clamped to both the array size and the number of rows; for example a
               // count of 7 with 3 rows fills 3 slots.
               totalmatches=Mathf.Clamp(totalmatches,0,Mathf.Min(idbattle.Length,rowtext.Length));
               for(int i=0;i<totalmatches;++i)
               {
                   // Each row needs at least eight fields; fields 6 and 7 are parsed as integers
                   // and stored in float arrays.
                   sectiontext=rowtext[i].Split('|');
                   idbattle[i]=Int32.Parse(sectiontext[0]);
                   attacker[i]=Int32.Parse(sectiontext[1]);
                   defender[i]=Int32.Parse(sectiontext[2]);
                   winner[i]=Int32.Parse(sectiontext[3]);
                   attackername[i]=sectiontext[4];
                   enemyname[i]=sectiontext[5];
                   battletime[i]=Int32.Parse(sectiontext[6]);
                   battledate[i]=Int32.Parse(sectiontext[7]);
               }
               // Slots at and past totalmatches are not cleared, so they keep data from an earlier
               // call.
               BloxEvent("GotMatches");
           }
           else
           {
               BloxEvent("NoMatches");
           }
        }
        download.Dispose();
    }

    IEnumerator getRevenge()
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

        WWWForm form = new WWWForm();
        form.AddField("re",revenge);

        WWW download = new WWW(finalurl,form);
        
        yield return download;

        if(!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("mainerror");
        }
        else
        {
           kecode=download.text;
            // "X008" means the target is shielded; otherwise the reply is split on '|' and used
            // only when its first field is "XXX".
            if(kecode!="X008")
            {
                revdata=kecode.Split('|');
                if(revdata[0]=="XXX")
                {
                    // Field 1 is skipped; fields 2 to 4 give name, level and power. A reply that
                    // is neither "X008" nor starts with "XXX" raises no event.
                    revprofilename=revdata[2];
                    revlevel=Int32.Parse(revdata[3]);
                    revpower=Int32.Parse(revdata[4]);
                    BloxEvent("GotRevenge");
                }
            }
            else
            {
                BloxEvent("Shielded");
            }
            
        }
        download.Dispose();
    }

    /// <summary>
    /// i must be 0 to 4, and is meaningful only below totalmatches.
    /// </summary>
    public void updateCurrentMatch(int i)
    {
        curentidbattle=idbattle[i];
        currentattacker=attacker[i];
        currentdefender=defender[i];
        currentwinner=winner[i];
        currentattackername=attackername[i];
        currentenemyname=enemyname[i];
        currentbattletime=battletime[i];
        currentbattledate=battledate[i];
    }
}
