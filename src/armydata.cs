/*
 * Requests enemy bases and unit positions from the game server, parses the delimited replies into
 * fixed-size arrays, and exposes one entry through the current* fields for the plyBlox graph on
 * the same object. getEnemies fills accounts, profiles, levels and power, selects entry 0 and
 * raises "GotEnemies"; getHeatMap fills posx and posy, selects entry 0 and raises "GotHeat". A "NO
 * BASE!" reply raises "NoEnemies" or "NoUnits", and a network error raises "mainerror".
 * updateCurrentEnemy and updateCurrentHeat select another entry, and reverseUpdate writes the
 * current enemy back as the only list entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;

public class armydata : MonoBehaviour
{
    /// <summary>
    /// 0 selects the plain HTTP address, 1 the HTTPS one; any other value falls back to plain HTTP.
    /// </summary>
    public int comtype;
    private string urln = "http://gameserver.example/ardata.php?";
    private string urls = "https://gameserver.example/ardata.php?";
    public string kecode;
    public int playeraccount;
    public int playerfaction;
    public int playerlevel;
    public int playerpower;
    public int revenge;
    public int totalenemies;
    public int totalunits;
    public int skipcost;
    public int currentaccount;
    public string currentprofile;
    public int currentlevel;
    public int currentpower;
    public float currentx;
    public float currenty;
    /// <summary>
    /// Kept between calls, so repeated requests send the same seed; zero means a new one is drawn
    /// on the next getEnemies.
    /// </summary>
    public int matchmakingseed;

    /// <summary>
    /// Capacity 20 caps totalenemies; posx and posy below cap totalunits at 30.
    /// </summary>
    public int[] accounts = new int[20];
    public string[] profiles = new string[20] ;
    public int[] levels = new int[20];
    public int[] power = new int[20];
    public float[] posx = new float[30];
    public float[] posy = new float[30];



    public void BloxEvent(string ChiEvent)
    {
        plyBloxKit.plyBlox plyb = GetComponent<plyBloxKit.plyBlox>();
        plyb.RunEvent(ChiEvent);
    }

    IEnumerator getEnemies()
    {
        string finalurl;
        if (comtype == 0)
        { finalurl = urln + "request=1"; }
        else if (comtype == 1)
        { finalurl = urls + "request=1"; }
        else
        { finalurl = urln + "request=1"; }
        WWWForm form = new WWWForm();

        // The integer overload of Range excludes its upper bound, so a drawn seed lies from 5000
        // to 799998.
        if(matchmakingseed == 0)
            { matchmakingseed = UnityEngine.Random.Range(5000, 799999); }
        
        form.AddField("xl",playerlevel);
        form.AddField("xf", playerfaction);
        form.AddField("xp", playerpower);
        form.AddField("ms", matchmakingseed);
        form.AddField("re", revenge);
        

        WWW download = new WWW(finalurl,form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            string[] bigsplit = new string[2];
            string[] bigteam = new string[20];
            string[] eachenemy = new string[4];
            // Expected reply is a count, '+', then records split by '*', each
            // "account|profile|level|power", e.g. "2+11|a|5|4000*12|b|3|800".
            bigsplit = download.text.Split('+');
            totalenemies = 0;
            if (bigsplit[0] != "NO BASE!")
            {
                totalenemies = int.Parse(bigsplit[0]);
                bigteam = bigsplit[1].Split('*');
                // Clamps the count to the records present, so a count of 25 with 3 records reads
                // 3.
                totalenemies = Math.Min(totalenemies, bigteam.Length);
                // Also clamps to the smallest array, keeping writes within the 20 slots.
                totalenemies = Math.Min(totalenemies, Math.Min(Math.Min(accounts.Length, profiles.Length), Math.Min(levels.Length, power.Length)));
                for (int e = 0; e < totalenemies; e++)
                {
                    eachenemy = bigteam[e].Split('|');
                    accounts[e] = int.Parse(eachenemy[0]);
                    profiles[e] = eachenemy[1];
                    levels[e] = int.Parse(eachenemy[2]);
                    // Reported power is reduced by band: 3500 and up by 1800 for faction 1 or 1400
                    // otherwise, 2500 to 3499 by 1100, 1500 to 2499 by 900, 1000 to 1499 by 700; 1
                    // to 999 is kept and zero or below becomes 500. E.g. 4000 gives 2200 for
                    // faction 1, else 2600; 2600 gives 1500.
                    if (int.Parse(eachenemy[3]) >= 3500)
                    {
                        if (playerfaction == 1)
                        {
                            power[e] = int.Parse(eachenemy[3]) -1800;
                        }
                        else
                        {
                            power[e] = int.Parse(eachenemy[3]) -1400;
                        }
                    }
                    else if (int.Parse(eachenemy[3]) >= 2500)
                    {
                        power[e] = int.Parse(eachenemy[3]) -1100;
                    }          
                    else if (int.Parse(eachenemy[3]) >= 1500)
                    {
                        power[e] = int.Parse(eachenemy[3]) -900;
                    }
                    else if (int.Parse(eachenemy[3]) >= 1000)
                    {
                        power[e] = int.Parse(eachenemy[3]) -700;
                    }
                    else if (int.Parse(eachenemy[3]) <= 0)
                    {
                        power[e] = 500;
                    }
                    else
                    {
                        power[e] = int.Parse(eachenemy[3]);
                    }


                }

                // Entry 0 becomes the current enemy before the graph hears of the result.
                updateCurrentEnemy(0);
                BloxEvent("GotEnemies");

            }
            else
            {
                // Clearing the seed makes the next getEnemies draw a fresh one.
                matchmakingseed = 0;
                BloxEvent("NoEnemies");
            }

        }
    }

    IEnumerator getHeatMap(int accountid)
    {
        string finalurl;
        if (comtype == 0)
        { finalurl = urln + "request=2"; }
        else if (comtype == 1)
        { finalurl = urls + "request=2"; }
        else
        { finalurl = urln + "request=2"; }
        WWWForm form = new WWWForm();

        form.AddField("xi", accountid);
        form.AddField("xc", skipcost);
        form.AddField("xa", playeraccount);

        WWW download = new WWW(finalurl, form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            UnityEngine.Debug.Log("Error downloading from server: " + download.error);
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            string[] bigsplit = new string[2];
            string[] bigteam = new string[30];
            string[] eachunit = new string[2];
            // Expected reply is a count, '+', then "x|y" pairs split by '*', e.g. "2+1.5|3*4|-2".
            bigsplit = download.text.Split('+');
            totalunits = 0;
            if (bigsplit[0] != "NO BASE!")
            {
                totalunits = int.Parse(bigsplit[0]);
                bigteam = bigsplit[1].Split('*');
                // Count is clamped to the pairs present and to the 30 slots of posx and posy.
                totalunits = Math.Min(totalunits, Math.Min(bigteam.Length, Math.Min(posx.Length, posy.Length)));
                for (int e = 0; e < totalunits; e++)
                {
                    eachunit = bigteam[e].Split('|');
                    // Invariant culture parses "1.5" the same on devices whose locale uses a comma
                    // as the decimal mark.
                    posx[e] = float.Parse(eachunit[0], CultureInfo.InvariantCulture);
                    posy[e] = float.Parse(eachunit[1], CultureInfo.InvariantCulture);


                }

                updateCurrentHeat(0);
                BloxEvent("GotHeat");

            }
            else
            {
                BloxEvent("NoUnits");
            }

        }
    }


    /// <summary>
    /// i must be below 20 and should be below totalenemies to read entries from the latest reply.
    /// </summary>
    public void updateCurrentEnemy(int i)
    {
        currentaccount = accounts[i];
        currentprofile = profiles[i];
        currentlevel = levels[i];
        // Powers under 150 are replaced by level times 30, e.g. level 4 with power 100 gives 120.
        if (power[i] >= 150)
        {
            currentpower = power[i];
        }
        else
        {
            currentpower = currentlevel * 30;
        }



    }

    public void reverseUpdate()
    {

        // Overwrites slot 0 with the current enemy and sets the count to 1, so the list then holds
        // only this enemy.
        accounts[0] = currentaccount;
        profiles[0] = currentprofile;
        levels[0] = currentlevel;
        if (currentpower >= 150)
        {
            power[0] = currentpower;
        }
        else
        {
            // The same under-150 rule as updateCurrentEnemy, applied to both the stored and the
            // current power.
            power[0] = currentlevel * 30;
            currentpower = currentlevel * 30;
        }
        totalenemies = 1;


    }

    /// <summary>
    /// i must be below 30; entries at or beyond totalunits hold data from an earlier reply or zero.
    /// </summary>
    public void updateCurrentHeat(int i)
    {
        currentx = posx[i];
        currenty = posy[i];
    }

}
