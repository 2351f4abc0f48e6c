/*
 * Posts a building placement event for a battle to the dispatch endpoint with request=4 and keeps
 * the reply in kecode. The coroutine sends the guid, battle and sequence ids, an integer world
 * position, the timer and the object and target ids.
 */
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class brainBuildings : MonoBehaviour
{
    /// <summary>
    /// 0 selects the plain HTTP address, 1 the HTTPS one; any other value falls back to plain HTTP.
    /// </summary>
    public int comtype;
    private string urln = "http://gameserver.example/dispatch.php?";
    private string urls = "https://gameserver.example/dispatch.php?";
    public string basehash;
    public string kecode;
    public string uniqueguid;
    public string calculatedhash;
    public string level1;
    public string level2;
    public string level3;
    public string totalscore;
    public string toplevel1;
    public string toplevel2;
    public string toplevel3;
    public float actiontime;
    public int posx;
    public int posy;
    public int posz;
    public int battleid;
    public int sequenceid;

    private string username;
    private string usermd5;
    private string resultado;
	
	public int idbattle;
	public int iduser;
	public int role;
    public int faction;
	public string idobject;
	public int actor;
	public int actorlevel;
	public int action;
    public string idtarget;
	public float timecode;
	public int damage;

    private void Start()
    {
    }

    private void Update()
    {
    }

    


    IEnumerator addBuilding(int eventid)
    {
        string finalurl;

        if (comtype == 0)
        { finalurl = urln + "request=4"; }
        else if (comtype == 1)
        { finalurl = urls + "request=4"; }
        else
        { finalurl = urln + "request=4"; }
        WWWForm form = new WWWForm();

        form.AddField("uuid", uniqueguid);
        form.AddField("battleid", battleid);
        form.AddField("eventid", eventid);
        form.AddField("sequenceid", sequenceid);
        // Positions are sent as whole numbers, not the float location used for actor events in
        // brain.
        form.AddField("worldx", posx);
        form.AddField("worldy", posy);
        form.AddField("worldz", posz);
        // Invariant culture writes the timer with a period decimal whatever the device locale.
        form.AddField("timer", actiontime.ToString(CultureInfo.InvariantCulture));
        form.AddField("idobject", idobject);
        form.AddField("idtarget", idtarget);
                             
             

        WWW download = new WWW(finalurl, form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            UnityEngine.Debug.Log("Error downloading: " + download.error);
            // On failure kecode holds the error text in place of a reply and no event is raised,
            // so a reader of kecode gets either one.
            kecode = download.error;
        }
        else
        {
            kecode = download.text;

        }
    }








}
