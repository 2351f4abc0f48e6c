/*
 * Sends one player's building and resource changes to a game server as form POSTs and keeps the
 * raw reply. Each coroutine picks a base URL from comtype, fills a WWWForm from this component's
 * public fields, waits for the request, then stores either the error text or the response body in
 * kecode. addBuilding parses its reply into currentunitidstation, which updateBuilding later sends
 * as the record key, so a building should be added before it is updated. A successful resource
 * update raises a plyBlox event, and two helpers compute elapsed seconds and a hex name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using System.Globalization;
public class building : MonoBehaviour
{
    /// <summary>
    /// A value of 1 selects urls; 0 and any other value fall back to urln.
    /// </summary>
    public int comtype;
    public string basehash;
    public string kecode;
    public string uniqueguid;
    public string calculatedhash;
    public int idaccount;
    public int battleid;
    public string engagedto;

    public Vector3 mylocation;

    public int effect;
    public int damage;

    public string generatedname;
    public int currentbuildingid;
    public int currentbuildinglevel;
    public string currentbuildingname;
    public float currentbuildingposx;
    public float currentbuildingposy;
    public float currentbuildingposz;
    public int currentbuildingstate;
    public int currentunitidstation;
    /// <summary>
    /// Whole seconds since a job started, written by getmytime.
    /// </summary>
    public int calculatedtime;
    //econ
    public int rcoins;
    public int rcrystals;
    public int playerpower;
    String username;
    String usermd5;
    String resultado;


    /// <summary>
    /// The two bases differ only in scheme, and each coroutine appends its own request number as
    /// the query.
    /// </summary>
    string urln = "http://gameserver.example/dispatch.php?";
    string urls = "https://gameserver.example/dispatch.php?";


    /// <summary>
    /// Needs a plyBlox component on the same GameObject; GetComponent returns null without one, and
    /// RunEvent would then throw.
    /// </summary>
    public void BloxEvent(string ChiEvent)
    {

        plyBloxKit.plyBlox trigger = this.GetComponent<plyBloxKit.plyBlox>();

        trigger.RunEvent(ChiEvent);

    }
    void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Posts the full building record as request 11 and expects the new server-side id back.
    /// </summary>
    IEnumerator addBuilding(int buildingtype)
    {
        string finalurl;
        if (comtype == 0)
        { finalurl = urln + "request=11"; }
        else if (comtype == 1)
        { finalurl = urls + "request=11"; }
        else
        { finalurl = urln + "request=11"; }
        WWWForm form = new WWWForm();

        form.AddField("uuid", this.uniqueguid);

        form.AddField("xid", this.idaccount);
        form.AddField("bn", currentbuildingname);
        form.AddField("bld", currentbuildingid);
        form.AddField("lvl", currentbuildinglevel);
        // Invariant culture keeps the decimal point, so 1.5 is sent as "1.5" and not "1,5" under
        // comma locales.
        form.AddField("px", currentbuildingposx.ToString(CultureInfo.InvariantCulture));
        form.AddField("py", currentbuildingposy.ToString(CultureInfo.InvariantCulture));
        form.AddField("pz", currentbuildingposz.ToString(CultureInfo.InvariantCulture));
        form.AddField("st", currentbuildingstate);
        form.AddField("pp", playerpower);


        WWW download = new WWW(finalurl, form);
        yield return download;
        // The error text or the body always ends up in kecode, so callers must tell the two apart
        // by content.
        if (!string.IsNullOrEmpty(download.error))
        {

            kecode = download.error;
           
         }
        else
        {
            
            kecode = download.text;
            // int.Parse throws on any body that is not an integer, such as an error message, and
            // this ends the coroutine.
            currentunitidstation = int.Parse(kecode);
         }




    }

    IEnumerator updateBuilding(int buildingtype)
    {
        string finalurl;
        if (comtype == 0)
        { finalurl = urln + "request=8"; }
        else if (comtype == 1)
        { finalurl = urls + "request=8"; }
        else
        { finalurl = urln + "request=8"; }
        WWWForm form = new WWWForm();


        // Sends the id returned by addBuilding, not uniqueguid. Only the x and z positions go with
        // it.
        form.AddField("uuid", currentunitidstation);

       
        form.AddField("bn", currentbuildingname);
        form.AddField("lvl", currentbuildinglevel);
        form.AddField("px", currentbuildingposx.ToString(CultureInfo.InvariantCulture));
        form.AddField("pz", currentbuildingposz.ToString(CultureInfo.InvariantCulture));
        form.AddField("st", currentbuildingstate);
        
        WWW download = new WWW(finalurl, form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {

            kecode = download.error;

        }
        else
        {

            kecode = download.text;
        }




    }

    IEnumerator addMinerals(float value)
    {
        string finalurl;
        if (comtype == 0)
        { finalurl = urln + "request=3"; }
        else if (comtype == 1)
        { finalurl = urls + "request=3"; }
        else
        { finalurl = urln + "request=3"; }
        WWWForm form = new WWWForm();

        form.AddField("uuid", this.uniqueguid);
        
        // The float is sent in invariant form under vl, with request 3.
        form.AddField("vl", value.ToString(CultureInfo.InvariantCulture));


        WWW download = new WWW(finalurl, form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {

            kecode = download.error;

        }
        else
        {
            kecode = download.text;

        }


    }

    IEnumerator addResources()
    {
        string finalurl;
        // Uses the same request 3 as addMinerals, but sends different fields: account id, a tr
        // flag, coins and crystals.
        if (comtype == 0)
        { finalurl = urln + "request=3"; }
        else if (comtype == 1)
        { finalurl = urls + "request=3"; }
        else
        { finalurl = urln + "request=3"; }
        WWWForm form = new WWWForm();

        form.AddField("dit", this.idaccount.ToString());
        form.AddField("tr", "1");

        form.AddField("rm", this.rcoins.ToString());
        form.AddField("rc", this.rcrystals.ToString());

        WWW download = new WWW(finalurl, form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {

            kecode = download.error;

        }
        else
        {
            kecode = download.text;
            // Only the exact reply X001 fires ResourcesUpdated. Any other body is just kept in
            // kecode.
            if (kecode == "X001")
            { this.BloxEvent("ResourcesUpdated"); }

        }


    }


    public void getmytime(string jobstarted)
    {
        DateTime currentime = System.DateTime.Now;
        // Parses with the current culture and throws on unparseable text. For example, a start of
        // 10:00:00 and a local now of 10:02:30 give 150, and a future start gives a negative
        // value.
        DateTime clickTime = Convert.ToDateTime(jobstarted);

        TimeSpan span = currentime - clickTime;
        calculatedtime= Convert.ToInt32(span.TotalSeconds);

    }

    public void getmyhash(string sourceString)
    {
        // Formats the hash in uppercase hex, so -1 becomes FFFFFFFF. This local shadows the
        // calculatedhash field, which therefore stays unchanged.
        string calculatedhash = string.Format("{0:X}", sourceString.GetHashCode());
        this.generatedname = calculatedhash;
    }

}
