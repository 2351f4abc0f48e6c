/*
 * Downloads a list of unit stats and stores health and damage for each unit in two parallel
 * 20-slot arrays. getunitsdata picks an endpoint from comtype, parses the reply and fires
 * "updateglobals" or "mainerror" on the plyBlox graph. updateCurrentValues then copies one unit's
 * pair into currenthealth and currentdamage.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FSG.MeshAnimator;
using plyGame;
using plyBloxKit;
using System;
using plyCommon;


public class unitsdata : MonoBehaviour
{

    public int comtype;
    public int totaldata;
    public int currenthealth;
    public int currentdamage;
    public int[] health = new int[20];
    public int[] damage = new int[20];

    string urln = "http://units.example/unitsdata.php";
    string urls = "https://units.example/unitsdata.php";


    public void BloxEvent(string ChiEvent) {

        plyBlox NewBlox = GetComponent<plyBlox>();
        NewBlox.RunEvent(ChiEvent);

    }

    IEnumerator getunitsdata()
    {

        string url = null;

        // A comtype of 0 selects the plain endpoint, 1 selects the secure one, and any other value
        // falls back to the plain one.
        if (comtype == 0)
        {
            url = urln;
        }
        else if (comtype == 1)
        {
            url = urls;
        }
        else {
            url = urln;
        }

        WWW download = new WWW(url);

        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {

            BloxEvent("mainerror");

        }
        else
        {

            string[] listdata = new string[20];
            string[] recorddata = new string[4];


            listdata = download.text.Split("*"[0]);

            // The piece after the last '*' is never read, and the count is capped at the array
            // size. For example, "a|10|5*b|20|8*" splits into three pieces and gives totaldata 2.
            totaldata = Math.Min(listdata.Length - 1, Math.Min(health.Length, damage.Length));

            if (totaldata > 0)
            {
                
                for (int k = 0; k < totaldata; k++)
                {

                    recorddata = listdata[k].Split("|"[0]);
                    if (recorddata.Length < 3)
                    {
                        continue;
                    }

                    int parsedhealth;
                    int parseddamage;
                    // Field 0 is ignored. If a record has fewer than three fields or a number
                    // fails to parse, that slot keeps its previous values.
                    if (int.TryParse(recorddata[1], out parsedhealth) && int.TryParse(recorddata[2], out parseddamage))
                    {
                        health[k] = parsedhealth;
                        damage[k] = parseddamage;
                    }

                }
                
                BloxEvent("updateglobals");

            }
            else
            {

                BloxEvent("mainerror");

            }
        }
        download.Dispose();
    }

    public void updateCurrentValues(int i)
    {
        // i must be between 0 and 19, or the array access throws.
        currenthealth = health[i];
        currentdamage = damage[i];

    }

}
