/*
 * Posts a finished battle's summary, made of battle id, winner and the created-units, killed-units
 * and effects strings, to the dispatch endpoint and reports the outcome to the plyBlox graph on
 * the same object. A network error is logged and raises "mainerror"; any successful reply raises
 * "BattleConfirm" without reading its body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class battlemanager : MonoBehaviour
{
    /// <summary>
    /// 0 selects the plain HTTP address, 1 the HTTPS one; any other value falls back to plain HTTP.
    /// </summary>
    public int comtype;
    private string urln = "http://gameserver.example/dispatch.php?";
    private string urls = "https://gameserver.example/dispatch.php?";
    public int battleid;
    public int winnerid;
    public string createdunits;
    public string killedunits;
    public string effectscasted;	
	

    public void BloxEvent(string ChiEvent)
    {
        plyBloxKit.plyBlox plyb = GetComponent<plyBloxKit.plyBlox>();
        plyb.RunEvent(ChiEvent);
    }


    IEnumerator battleSequence()
    {
        string finalurl;
        if (comtype == 0)
        { finalurl = urln + "request=1"; }
        else if (comtype == 1)
        { finalurl = urls + "request=1"; }
        else
        { finalurl = urln + "request=1"; }
        WWWForm form = new WWWForm();

        form.AddField("btt", battleid);
        form.AddField("wnr", winnerid);
        form.AddField("uts", createdunits);
        form.AddField("kll", killedunits);
        form.AddField("eff", effectscasted);
        
        WWW download = new WWW(finalurl, form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            UnityEngine.Debug.Log("Error downloading: " + download.error);
            BloxEvent("mainerror");
        }
        else
        {
            // The reply body is not checked, so any non-error response counts as confirmed.
            BloxEvent("BattleConfirm");



        }
    }
}
