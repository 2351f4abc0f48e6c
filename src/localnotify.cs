/*
 * Sends the player's profile data to OneSignal as push tags, and posts a purchase record with the
 * account, product and device model to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;


public class localnotify : MonoBehaviour {
	public int comtype;
	public string playerprofile;
	public int idaccount;
	public int faction;
    public int verified;
	public int product;
	public int playerlevel;
	private string urln = "http://game-server.example/regtr.php";
	private string urls = "https://game-server.example/regtr.php";

// Main Account Functions
public void savetags()
	{
	// Each key is added once; calling Add twice with the same key would throw.
	var tags = new Dictionary<string, string>();
	tags.Add("profile", playerprofile);
	tags.Add("account", idaccount.ToString());
	tags.Add("verified", verified.ToString());
	tags.Add("faction", faction.ToString());
	tags.Add("playerlevel", playerlevel.ToString());
	OneSignal.SendTags(tags);
	}
	
IEnumerator RegisterPurchase()
{
string finalurl;

WWWForm form = new WWWForm();
form.AddField("idc", idaccount);
form.AddField("pr", product);
form.AddField("dv", SystemInfo.deviceModel);

// As in the dispatch requests, only comtype 1 selects the secure URL.
if ( comtype == 0 )
	{ finalurl = urln; }
else if ( comtype == 1)
	{ finalurl = urls; } 
	else { finalurl = urln; }

// The reply is never read; the using block disposes the request once the send completes.
using (UnityWebRequest www = UnityWebRequest.Post(finalurl, form))
{
yield return www.SendWebRequest();
} 
}
}
