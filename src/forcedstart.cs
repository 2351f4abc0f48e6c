/*
 * Coroutines post form fields to a dispatch script and handle the server's pipe-separated replies.
 * Each one writes the parsed values into the public fields and reports the outcome by running a
 * named event on the plyBlox component. checkServiceStatus sets comtype, which decides whether
 * later requests use the plain or secure URL. addAccount stores the account id and its random
 * number in playeridaccount and yomero, and ForcedStart sends both and folds them into its hash.
 * Several methods share resultado, kecode and uniqueguid, so the last call to run overwrites them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.Networking;

public class forcedstart : MonoBehaviour
{
public string uniqueguid;
public string profilename;
public int devgraphics;
public int defgraphics;
public int yomero;
public int playerfaction;
public int playeridaccount;
public int playerlevel;
public int playerxp;
public int currentmicrotime;
public int nextwin;
public int maxwave;
public int clientversion;
public int idmessage;
public int messagetype;
public string msgtitle;
public string msgcontent;
public int comtype;
public int resourceone;
public int resourcetwo;
public int resourcethree;
public int unitsone;
public int unitstwo;
public int unitsthree;
public int unitsfour;
public int bonusxp;
public int bonusrec;
public int bonusluck;
public int shields;
public string missions;
public int wina;
public int wind;
public int defa;
public int defd;
public string playeremail;
public int verifiedstatus;
public int payingplayer;
string usermd5;
string resultado;
string kecode;
/// <summary>
/// urln is used when comtype is 0 or any value other than 1; urls is used only when comtype is 1.
/// </summary>
private string urln = "http://game-server.example/dispatch.php?";
private string urls = "https://game-server.example/dispatch.php?";
string verurl = "http://game-server.example/svrchk.php";
int protectedstatus;

/// <summary>
/// Looks up the plyBlox component on each call, so one must be on the same GameObject for any event
/// to run.
/// </summary>
public void BloxEvent(string ChiEvent)
{
plyBloxKit.plyBlox localBlox = this.GetComponent<plyBloxKit.plyBlox>();
localBlox.RunEvent( ChiEvent );
}
	
public void prepareshaders()
{
Shader.WarmupAllShaders();
}

/// <summary>
/// Loads the player's saved state: it posts the account id and a fresh hash, and on a valid reply
/// fills resources, units, progress and account flags before raising an event.
/// </summary>
IEnumerator ForcedStart()
{
string finalurl;
if ( comtype == 0 )
	{
	finalurl = urln + "request=6";
	}
else if ( comtype == 1)
	{
	finalurl = urls + "request=6";
	} else {
	finalurl = urln + "request=6";
		 }

WWWForm form = new WWWForm();
// Range with int arguments excludes the upper bound, so this yields 100 to 99998; the value goes
// into the hash and is also sent as "lkn".
int randomNumber = Random.Range(100, 99999);
string dmodel;
// Device and graphics names are cut to their first 99 characters before hashing; shorter names
// pass through unchanged.
if ( SystemInfo.deviceModel.Length > 99 ) { dmodel = SystemInfo.deviceModel.Substring(0,99); } else { dmodel = SystemInfo.deviceModel; }
string dname;
if ( SystemInfo.graphicsDeviceName.Length > 99 ) { dname = SystemInfo.graphicsDeviceName.Substring(0,99); } else { dname = SystemInfo.graphicsDeviceName; }
resultado = playeridaccount.ToString() + dmodel + dname + yomero.ToString() + randomNumber.ToString();
uniqueguid = getMD5(resultado); 
form.AddField("ida", playeridaccount); form.AddField("uid", uniqueguid);	form.AddField("ymr", yomero);	form.AddField("lkn", randomNumber); 
using (UnityWebRequest www = UnityWebRequest.Post(finalurl, form))
{
yield return www.SendWebRequest();
  if (www.isNetworkError || www.isHttpError)
  	{ BloxEvent("ErrorConnecting"); } else {
  		// A valid reply starts with "XYZ" and must have at least 30 pipe-separated parts, since
  		// indexes 2 to 29 are read; index 1 is skipped. A non-numeric part makes int.Parse throw,
  		// which ends the coroutine without raising any event.
  		if ( www.downloadHandler.text.StartsWith("XYZ", System.StringComparison.Ordinal) )
  		{string[] results;
		results = www.downloadHandler.text.Split(char.Parse("|"));
		resourceone = (int.Parse(results[2]));
		resourcetwo = (int.Parse(results[3]));
		resourcethree = (int.Parse(results[4]));
		unitsone = (int.Parse(results[5]));
		unitstwo = (int.Parse(results[6]));
		unitsthree = (int.Parse(results[7]));
		unitsfour = (int.Parse(results[8]));
		playerfaction = (int.Parse(results[9]));
		profilename = results[10];
		playerlevel = (int.Parse(results[11]));
		playerxp = (int.Parse(results[12]));
		currentmicrotime = (int.Parse(results[13]));
		nextwin = (int.Parse(results[14]));
		bonusxp = (int.Parse(results[15]));
		bonusrec = (int.Parse(results[16]));
		bonusluck = (int.Parse(results[17]));
		shields = (int.Parse(results[18]));
		missions = results[19];
		wina = (int.Parse(results[20]));
		wind = (int.Parse(results[21]));
		defa = (int.Parse(results[22]));
		defd = (int.Parse(results[23]));
		playeremail = results[24];
		verifiedstatus = (int.Parse(results[25]));
		defgraphics = (int.Parse(results[26]));
		payingplayer = (int.Parse(results[27]));
		protectedstatus = (int.Parse(results[28]));
		maxwave = (int.Parse(results[29]));
		Shader.WarmupAllShaders();
		// protectedstatus is read only here: a value of 2 raises SuspendedAccount, and any other
		// value raises UpdateGlobals.
		if ( protectedstatus == 2 ) { BloxEvent("SuspendedAccount"); } else { BloxEvent ("UpdateGlobals");			 }
		} else {
  		 BloxEvent("ErrorConnecting");
  			  }				 }
}
}

/// <summary>
/// Registers a new account: devgraphics gets a random value from 1000 to 999998, which is hashed
/// with device details and sent as "mn"; on success it is copied to yomero.
/// </summary>
IEnumerator addAccount()
	{
	devgraphics = Random.Range(1000, 999999);
	resultado = SystemInfo.deviceModel + SystemInfo.processorCount.ToString() + SystemInfo.deviceType.ToString() + devgraphics.ToString();
	uniqueguid = getMD5(resultado); 

string finalurl;
if ( comtype == 0 )
	{
	finalurl = urln + "request=16";
	}
else if ( comtype == 1)
	{
	finalurl = urls + "request=16";
	} else {
	finalurl = urln + "request=16";
		 }

WWWForm form = new WWWForm();
string dmodel;
if ( SystemInfo.deviceModel.Length > 99 ) { dmodel = SystemInfo.deviceModel.Substring(0,99); } else { dmodel = SystemInfo.deviceModel; }
string dname;
if ( SystemInfo.graphicsDeviceName.Length > 99 ) { dname = SystemInfo.graphicsDeviceName.Substring(0,99); } else { dname = SystemInfo.graphicsDeviceName; }
form.AddField("prf", profilename);
form.AddField("uuid", uniqueguid);
form.AddField("fct", playerfaction);
form.AddField("dn", SystemInfo.deviceName);
form.AddField("dm", dmodel);
form.AddField("os", SystemInfo.operatingSystem);
form.AddField("dt", SystemInfo.deviceType.ToString());
form.AddField("gdid", SystemInfo.graphicsDeviceID.ToString());
form.AddField("gdn", dname);
form.AddField("gmz", SystemInfo.graphicsMemorySize.ToString());
form.AddField("pc", SystemInfo.processorCount.ToString());
form.AddField("pf", SystemInfo.processorFrequency.ToString());
form.AddField("pt", SystemInfo.processorType.ToString());
form.AddField("smz", SystemInfo.systemMemorySize.ToString());
form.AddField("mn", devgraphics.ToString());
WWW download = new WWW(finalurl, form);
yield return download;
// On a transport error kecode holds the error message, which starts with neither marker, so the
// chain below raises unknownError.
if(!string.IsNullOrEmpty(download.error))
	{ kecode = "Error downloading request (ForcedStart): " + download.error; } else {
	kecode = download.text; }
    // A success reply has the form X01|id, and the id becomes playeridaccount; a reply starting
    // with X02 means the profile name is taken.
    if( kecode.StartsWith("X01", System.StringComparison.Ordinal) )
    { 
    string[] results;
		results = kecode.Split(char.Parse("|"));
		playeridaccount = (int.Parse(results[1]));
		yomero = devgraphics;
		BloxEvent("AccountCreated");
    } else if ( kecode.StartsWith("X02", System.StringComparison.Ordinal) ) { BloxEvent("UsernameTaken"); } else { BloxEvent("unknownError"); }
	download.Dispose();
	}

/// <summary>
/// Hashes the ASCII bytes of the input and returns them as uppercase hex, two characters per byte,
/// so the 16-byte digest becomes 32 characters. ASCII encoding turns any non-ASCII character into
/// '?' first.
/// </summary>
public string getMD5(string input)
{
    MD5 md5 = System.Security.Cryptography.MD5.Create();
    byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
    byte[] hash = md5.ComputeHash(inputBytes);
    md5.Dispose();
    StringBuilder sb = new StringBuilder();
    for (int i = 0; i < hash.Length; i++)
    {
        sb.Append(hash[i].ToString("X2"));
    }
    return sb.ToString();
}

IEnumerator addAccountX() {
	int randomNumber = Random.Range(100, 99999);
	resultado = SystemInfo.deviceName + SystemInfo.deviceModel + SystemInfo.deviceType.ToString() + randomNumber.ToString();
	byte[] secret = new byte[16];
	// Sixteen bytes from the cryptographic generator are added to the hash input, and
	// BitConverter.ToString renders them as hyphen-separated hex pairs.
	using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) { rng.GetBytes(secret); }
	uniqueguid = getMD5(resultado + System.BitConverter.ToString(secret)); 
	
	string finalurl;
if ( comtype == 0 )
	{
	finalurl = urln + "request=16";
	}
else if ( comtype == 1)
	{
	finalurl = urls + "request=16";
	} else {
	finalurl = urln + "request=16";
		 }

	// UTC time as 14 digits, year through seconds, sent as "ld".
	string currentTime = System.DateTime.UtcNow.ToString("yyyyMMddHHmmss");
	WWWForm form = new WWWForm();
	form.AddField("uuid", uniqueguid);
	form.AddField("dn", SystemInfo.deviceName);
	// Unlike addAccount, the model and graphics names are sent untruncated here.
	form.AddField("dm", SystemInfo.deviceModel);
	form.AddField("os", SystemInfo.operatingSystem);
	form.AddField("dt", SystemInfo.deviceType.ToString());
	form.AddField("gdid", SystemInfo.graphicsDeviceID.ToString());
	form.AddField("gdn", SystemInfo.graphicsDeviceName);
	form.AddField("gmz", SystemInfo.graphicsMemorySize.ToString());
	form.AddField("pc", SystemInfo.processorCount.ToString());
	form.AddField("pf", SystemInfo.processorFrequency.ToString());
	form.AddField("pt", SystemInfo.processorType.ToString());
	form.AddField("smz", SystemInfo.systemMemorySize.ToString());
	form.AddField("mn", randomNumber.ToString());
	form.AddField("ld", currentTime);
		WWW download = new WWW(finalurl, form);
		yield return download;
		if( !string.IsNullOrEmpty(download.error) )
			{ BloxEvent("mainerror"); } else { 
		kecode = download.text; BloxEvent("newaccount"); }
		download.Dispose();
	}
	
/// <summary>
/// Always uses the plain verification URL whatever comtype is, since this request is what sets
/// comtype for the others.
/// </summary>
IEnumerator checkServiceStatus()
{
using (UnityWebRequest www = UnityWebRequest.Get(verurl))
{
yield return www.SendWebRequest();
  if (www.isNetworkError || www.isHttpError)
  	{ 
  	BloxEvent("ErrorConnecting"); } else {
  		if ( www.downloadHandler.text.StartsWith("XYZ", System.StringComparison.Ordinal) )
  		{string[] results;
		results = www.downloadHandler.text.Split(char.Parse("|"));
		// TryParse leaves clientversion at 0 if the text is not a number, while the other numeric
		// parts use int.Parse and throw on bad input.
		int.TryParse(results[1], out clientversion);
		idmessage = (int.Parse(results[3]));
		messagetype = (int.Parse(results[4]));
		msgcontent = results[6];
		comtype = (int.Parse(results[7]));
		BloxEvent("accountinfo");
		} 
		else if ( www.downloadHandler.text == "TRYALT" )
		{
		BloxEvent("ErrorConnecting");
		}
		else {
  		 BloxEvent("ErrorConnecting");
  			  }				 }
}
}

/// <summary>
/// Posts a summary of the device's name, model, CPU, memory and OS; the reply is ignored and no
/// event is raised.
/// </summary>
IEnumerator addBeat() {
string finalurl;
if ( comtype == 0 )
	{
	finalurl = urln + "request=27";
	}
else if ( comtype == 1)
	{
	finalurl = urls + "request=27";
	} else {
	finalurl = urln + "request=27";
		 }
	WWWForm form = new WWWForm();
	form.AddField("name", SystemInfo.deviceName + " " + SystemInfo.deviceType.ToString());
	form.AddField("device", SystemInfo.deviceModel);
	form.AddField("cpu", SystemInfo.processorType.ToString() + " " + SystemInfo.processorCount.ToString() + " " + SystemInfo.processorFrequency.ToString());
	form.AddField("memory", SystemInfo.systemMemorySize.ToString());
	form.AddField("os", SystemInfo.operatingSystem);
		WWW download = new WWW(finalurl, form);
		yield return download;
		download.Dispose();
    }
		
}
