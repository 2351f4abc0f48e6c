/*
 * Connects the game's visual scripts to a web backend. Each coroutine builds an endpoint address,
 * posts form fields read from the public fields, and waits for the reply. It then writes parsed
 * results back into public fields and fires a named event through BloxEvent so the scripts can
 * react. Scripts set inputs such as idaccount, battleid or the current* building values before a
 * request and read outputs such as minerals, battleid, the building arrays or the replay arrays
 * afterwards. Replies are plain text split on '+', '*' and '|' into a count, records and fields;
 * comtype 1 selects the HTTPS addresses, and 0 or any other value the plain HTTP ones.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Networking;

/// <summary>
/// Needs a plyBlox component on the same GameObject, because BloxEvent looks it up with
/// GetComponent on every call.
/// </summary>
public class login : MonoBehaviour
{
    // All GLOBAL VARIABLES HERE:
    public int comtype;
    public string basehash;
    /// <summary>
    /// Raw text of the most recent reply from most requests; some coroutines also parse it in
    /// place, and battleSequence reads its reply into a local of the same name, so this field is
    /// left unchanged there.
    /// </summary>
    public string kecode;
    /// <summary>
    /// Device identifier sent as "uuid" by ForcedStart, battleEvent and addBuilding; addAccount
    /// generates it and assigns it before its request is sent, so it changes even if that request
    /// later fails.
    /// </summary>
    public string uniqueguid;
    public string playerprofile;
    public int playerfaction;
    public int idaccount;
    public string calculatedhash;
    public int lastmicrotime;
    public int ymr;
    public int minerals;
    public int energy;
    public int matter;
    /// <summary>
    /// Set to true only by ForcedStart after the three resource values have been parsed; nothing in
    /// this class resets it to false.
    /// </summary>
    public Boolean statsready;
    public int armypower;
    public int modeselector;
    public string missions;
    public int countscout;
    public int countgunner;
    public int countsniper;
    public int countrpg;
    public int countassault;
    public int countzombie;
    public int countresilient;
    public int countenraged;
    public int countmutant;
    public int countambusher;
    public int currentgamemode;
    public int attackerxp;
    public int attackerscore;
    public int attackercoins;
    public int attackercrystals;
    public int playertrophies;
    public int enemytrophies;
    public int bonusrecused;
    public int bonusxpused;
    public int bonusluck;
    public int gonefirstwin;
    public int abilityone;
    public int abilitytwo;
    public int abilitythree;
    public int defenderxp;
    public int defenderscore;
    public string defendername;
    public int rewardtype;
    public int rewardq;
    public float actiontime;
    public int posx;
    public int posy;
    public int posz;
    public int battleid;
    public int sequenceid;
    public int playerwave;
    public int apocone;
    public int apoctwo;
    public int apocthree;
    public int apocfour;
    public int apocprimera;
    public int apocsegunda;
    public int apoctercera;
    public int apoctotales;
    public int apocwavecost;
    public int apocexperience;
    public int chargecoins;
    public int chargesupplies;
    public float myfloat;
    public Boolean replayready;
    /// <summary>
    /// Parallel arrays filled by getReplay, one row per replay event with the same index in every
    /// array; 450 is the hard ceiling on the event count a replay reply may declare.
    /// </summary>
    public int[] battleevent = new int[450];
    public string[] battleobject = new string[450];
    public string[] battlekilled = new string[450];
    public int[] battlelevel = new int[450];
    public int[] battletype = new int[450];
    public float[] battleposx = new float[450];
    public float[] battleposy = new float[450];
    public float[] battleposz = new float[450];
    public float[] battletimecode = new float[450];
    public int[] battleeffect = new int[450];
    public int[] battledamage = new int[450];
    public int[] battlereference = new int[450];
    /// <summary>
    /// Number of rows getReplay filled in the battle arrays; rows at or beyond this index keep data
    /// from earlier replays.
    /// </summary>
    public int totalBattleEvents;
    /// <summary>
    /// Scalar copy of one replay row, written by updateBattleEvent so scripts can read a single
    /// event without indexing arrays.
    /// </summary>
    public int listEventid;
    public string listIdobject;
    public string listKilled;
    public int listLevel;
    public int listType;
    public float listPosx;
    public float listPosy;
    public float listPosz;
    public float listTimecode;
    public int listEffect;
    public int listDamage;
    public int listReference;
    public int typeremovedunit;
    /// <summary>
    /// battleSequence compares battleownerid with winnerid to decide which side's score is negated
    /// and whether victory or defeat is confirmed.
    /// </summary>
    public int battleownerid;
    public int winnerid;
    public int loserid;
    public int enemyid;
    public int totalevents;
    public string eventlist;
    public float battletime;
    /// <summary>
    /// Number of rows the base loaders filled in the building arrays; the arrays hold at most 200
    /// rows.
    /// </summary>
    public int totalBuildings;
    /// <summary>
    /// Parallel building arrays filled by getBase, getBattleBase and getBaseWaves, one building per
    /// index across all arrays.
    /// </summary>
    public int[] buildingid = new int[200];
    public int[] buildingtype = new int[200];
    public int[] buildinglevel = new int[200];
    public string[] buildingname = new string[200];
    public float[] buildingposx = new float[200];
    public float[] buildingposz = new float[200];
    public int[] buildingstate = new int[200];
    public int[] idunitstation = new int[200];
    public string[] buildingstarted = new string[200];
    public int[] buildingcomplete = new int[200];
    public Boolean buildingsready;
    /// <summary>
    /// Scalar cursor over one building row: updateCurrentBuilding fills it from the arrays, and
    /// addBuilding sends these values to the server.
    /// </summary>
    public int currentbuildingid;
    public int currentunitidstation;
    public int currentbuildinglevel;
    public string currentbuildingname;
    public float currentbuildingposx;
    public float currentbuildingposz;
    public int currentbuildingstate;
    public string currentbuildingstarted;
    public int currentbuildingcomplete;

    /// <summary>
    /// Base addresses for the main dispatcher: the first is used when comtype is 0 or any value
    /// other than 1, the second when comtype is 1; each caller appends its own "request=" number.
    /// </summary>
    private string urln = "http://game-backend.example/dispatch.php?";
    private string urls = "https://game-backend.example/dispatch.php?";

    /// <summary>
    /// Base addresses for the wave content endpoint used by getWave, updatePlayerWave and
    /// GetWaveCost, chosen by comtype in the same way as the dispatcher pair.
    /// </summary>
    private string urlapocn = "http://game-backend.example/wcontent.php?";
    private string urlapocs = "https://game-backend.example/wcontent.php?";

    /// <summary>
    /// Always requested over plain HTTP with a GET, whatever comtype holds; fastcheck and
    /// ultrafastcheck parse its reply as an integer.
    /// </summary>
    private string urlsync = "http://game-backend.example/sync.php";

    private string username;
    private string usermd5;
    /// <summary>
    /// Device string plus random number; addAccount builds it and feeds it, with the random bytes,
    /// into the MD5 that becomes uniqueguid.
    /// </summary>
    private string resultado;

    /// <summary>
    /// Object and target identifiers posted as-is by battleEvent; scripts must set them before
    /// starting that coroutine.
    /// </summary>
    public string idobject;
    public string idtarget;


    /// <summary>
    /// Runs the named event on the plyBlox component; every request coroutine reports its outcome
    /// through this method rather than through return values.
    /// </summary>
    public void BloxEvent(string ChiEvent)
    {
        plyBloxKit.plyBlox callblox = GetComponent<plyBloxKit.plyBlox>();
        callblox.RunEvent(ChiEvent);
    }

    /// <summary>
    /// Silent login: posts uniqueguid to request 6 and, on success, loads the three resource
    /// counters from the reply; the input parameter is not read.
    /// </summary>
    IEnumerator ForcedStart(string input)
    {
        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=6";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=6";
            }
            else
            {
                finalurl = urln + "request=6";
            }

        }

        //silent login sends data via POST, never visible in link
        WWWForm form = new WWWForm();
        form.AddField("uuid", uniqueguid);
        WWW download = new WWW(finalurl, form);
        yield return download;

        // A transport error fires mainerror and leaves kecode, the resources and statsready as
        // they were.
        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;

            // A reply of exactly "New" carries no stats, so nothing is parsed and no refresh event
            // fires; kecode simply keeps the raw text.
            if (kecode == "New")
            {
                kecode = download.text;
            }

            else
            {
                // Field 0 is skipped and fields 1 to 3 are taken in order; for example,
                // "A|120|45|7" gives minerals 120, energy 45 and matter 7. A reply with fewer than
                // four fields or a non-numeric value throws here, which ends the coroutine before
                // statsready is set.
                string[] valoresStats = kecode.Split('|');

                minerals = int.Parse(valoresStats[1]);
                energy = int.Parse(valoresStats[2]);
                matter = int.Parse(valoresStats[3]);
                kecode = download.text;
                // Set only after all three values parsed, so scripts reacting to
                // RefreshStatsFromWeb see consistent values.
                statsready = true;
                    
                BloxEvent("RefreshStatsFromWeb");

            }

        }

    }


    /// <summary>
    /// Registers a new device account: generates uniqueguid, posts it with hardware details to
    /// request 16, and fires newaccount on success.
    /// </summary>
    IEnumerator addAccount()
    {

        // The 16 random bytes serve twice: the first four give the short number, and all sixteen
        // are appended as text to the hash input.
        byte[] randomBytes = new byte[16];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(randomBytes);
        }
        // The first four bytes are read as an unsigned int and reduced modulo 99899, then offset
        // by 100, giving a value from 100 to 99998; for example, a raw value of 100000 gives 100 +
        // 101 = 201.
        int randomNumber = 100 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 99899);
        resultado = (SystemInfo.deviceName + SystemInfo.deviceModel + SystemInfo.deviceType + randomNumber);
        
        // BitConverter.ToString renders the bytes as dash-separated uppercase hex pairs, so the
        // MD5 input is the device string followed by text such as "0A-FF-…".
        uniqueguid = getMD5(resultado + BitConverter.ToString(randomBytes));

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=16";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=16";
            }
            else
            {
                finalurl = urln + "request=16";
            }

        }
        // UTC time as 14 digits, for example 20240131235959 for the last second of a day, so the
        // value does not depend on the device's time zone or culture.
        string currentTime = DateTime.UtcNow.ToString("yyyyMMddHHmmss");

        WWWForm form = new WWWForm();

        form.AddField("uuid", uniqueguid);
        form.AddField("dn", SystemInfo.deviceName);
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

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;

            // Fired only on transport success; the reply text is stored in kecode but not
            // inspected before the event.
            BloxEvent("newaccount");
        }

    }

    /// <summary>
    /// Rebuilds resultado from the device details and a number from 1000 to 9999, since
    /// Random.Range with ints excludes the upper bound.
    /// </summary>
    private void sourceValidation()
    {
        int randomNumber = UnityEngine.Random.Range(1000, 10000);
        resultado = (SystemInfo.deviceName + SystemInfo.deviceModel + SystemInfo.deviceType + randomNumber);

    }

    /// <summary>
    /// Same hashing as getMD5, except that the result goes into calculatedhash instead of being
    /// returned.
    /// </summary>
    public void hidehashtime(string input)
    {
        // Create a new instance of the MD5CryptoServiceProvider object.  
        MD5 md5Hasher = MD5.Create();

        // Convert the input string to a byte array and compute the hash.  
        byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes  
        // and create a string.  
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data   
        // and format each one as a hexadecimal string.  
        for (int i = 0; i < data.Length; i++)
        {
            // "X2" gives two uppercase hex digits per byte, so the 16-byte MD5 becomes a
            // 32-character uppercase string.
            sBuilder.Append(data[i].ToString("X2"));
        }

        calculatedhash = sBuilder.ToString();

    }


    /// <summary>
    /// Returns the 32-character uppercase hex MD5 of the ASCII bytes of input; addAccount uses it
    /// to derive uniqueguid.
    /// </summary>
    public string getMD5(string input)
    {
        // Create a new instance of the MD5CryptoServiceProvider object.  
        MD5 md5Hasher = MD5.Create();

        // Convert the input string to a byte array and compute the hash.  
        byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes  
        // and create a string.  
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data   
        // and format each one as a hexadecimal string.  
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("X2"));
        }

        return sBuilder.ToString();
    }

    /// <summary>
    /// Produces the same output as getMD5 for the same input.
    /// </summary>
    public string getnewMD5(string input)
    {
        // Create a new instance of the MD5CryptoServiceProvider object.  
        MD5 md5Hasher = MD5.Create();

        // Convert the input string to a byte array and compute the hash.  
        byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes  
        // and create a string.  
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data   
        // and format each one as a hexadecimal string.  
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("X2"));
        }

        return sBuilder.ToString();
    }


    /// <summary>
    /// Reports one in-battle action to request 2 using battleid, sequenceid, the integer world
    /// position, actiontime, idobject and idtarget; only the raw reply is kept in kecode.
    /// </summary>
    IEnumerator battleEvent(int eventid)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=2";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=2";
            }
            else
            {
                finalurl = urln + "request=2";
            }

        }


        WWWForm form = new WWWForm();

        form.AddField("uuid", uniqueguid);
        form.AddField("battleid", battleid);

        form.AddField("eventid", eventid);
        form.AddField("sequenceid", sequenceid);
        form.AddField("worldx", posx);
        form.AddField("worldy", posy);
        form.AddField("worldz", posz);
        // Invariant culture keeps the decimal point as '.', so 1.5 is sent as "1.5" even on
        // devices whose locale would write "1,5".
        form.AddField("timer", actiontime.ToString(CultureInfo.InvariantCulture));

        form.AddField("idobject", idobject);
        form.AddField("idtarget", idtarget);

        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;
        }

    }


    /// <summary>
    /// Posts rewardtype and rewardq for idaccount to request 12 and stores the reply in kecode;
    /// both fields must be set before starting it.
    /// </summary>
    IEnumerator addReward()
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=12";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=12";
            }
            else
            {
                finalurl = urln + "request=12";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("pid", idaccount);
        form.AddField("typ", rewardtype);
        form.AddField("qty", rewardq);

        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;
        }

    }


    /// <summary>
    /// Same form as addReward but sent to request 17; on success the reply is discarded and no
    /// event fires.
    /// </summary>
    IEnumerator addRewardFree()
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=17";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=17";
            }
            else
            {
                finalurl = urln + "request=17";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("pid", idaccount);
        form.AddField("typ", rewardtype);
        form.AddField("qty", rewardq);

        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        

    }


    public string testReturn()
    {

        return "This is the return value";
    }

    /// <summary>
    /// Opens a battle against idenemy via request 14; on success the reply is either an error code
    /// or the new battle id, which drives LoadBattleBase.
    /// </summary>
    IEnumerator addBattle(int idenemy)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=14";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=14";
            }
            else
            {
                finalurl = urln + "request=14";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("iat", idaccount);
        form.AddField("ide", idenemy);
        form.AddField("bco", minerals);
        form.AddField("bcr", energy);
        form.AddField("att", playerprofile);
        form.AddField("ymm", ymr);


        // Ids above 100 send defendername unchanged; 100 or below get the "Mission: " prefix, so
        // an id of 42 with defendername "Outpost" sends "Mission: Outpost".
        if (idenemy > 100)
        {
            form.AddField("def", defendername);
        }
        else
        {
            string rootmission = "Mission: " + defendername;
            form.AddField("def", rootmission);
        }

        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;

            // Any reply beginning with "E14" is treated as a refusal; an ordinal comparison keeps
            // this check independent of culture.
            if (kecode.StartsWith("E14", StringComparison.Ordinal))
                {
                BloxEvent("earlyerror");
            }else
                {
                //  Numeric result
                battleid = int.Parse(kecode);
                // Fired only after int.Parse succeeded; a non-numeric reply that does not start
                // with "E14" throws before this point and no event fires.
                BloxEvent("LoadBattleBase");
            }
        }


    }

    /// <summary>
    /// Downloads a recorded battle through request 13 and unpacks it into the battle arrays. The
    /// reply has the form "count+rec*rec*…", and each record has eleven '|' fields.
    /// </summary>
    IEnumerator getReplay(int idbattle)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=13&bid="+idbattle.ToString();
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=13&bid=" + idbattle.ToString();
            }
            else
            {
                finalurl = urln + "request=13&bid=" + idbattle.ToString();
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("xi", idbattle);

        WWW download = new WWW(finalurl, form);
        yield return download;

        
        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;
            // These initial arrays are replaced by the Split results below; their sizes do not
            // limit the reply.
            string[] mydata = new string[2];
            string[] datagame = new string[450];
            string[] dataeach = new string[15];


            mydata = download.text.Split('+');

            // The declared count must not exceed 450 or the number of '*' records; otherwise
            // indexing the arrays or datagame throws during the loop.
            totalBattleEvents = int.Parse(mydata[0]);
            datagame = mydata[1].Split('*');

            for (int i = 0; i < totalBattleEvents; i++)
            {
                dataeach = datagame[i].Split('|');

                // Fields map in order: event, object, killed, level, type, x, y, z, timecode,
                // effect and damage; positions and timecode are parsed with invariant culture, so
                // they must use '.' decimals.
                battleevent[i] = int.Parse(dataeach[0]);
                battleobject[i] = dataeach[1];
                battlekilled[i] = dataeach[2];
                battlelevel[i] = int.Parse(dataeach[3]);
                battletype[i] = int.Parse(dataeach[4]);
                battleposx[i] = float.Parse(dataeach[5], CultureInfo.InvariantCulture);
                battleposy[i] = float.Parse(dataeach[6], CultureInfo.InvariantCulture);
                battleposz[i] = float.Parse(dataeach[7], CultureInfo.InvariantCulture);
                battletimecode[i] = float.Parse(dataeach[8], CultureInfo.InvariantCulture);
                battleeffect[i] = int.Parse(dataeach[9]);
                battledamage[i] = int.Parse(dataeach[10]);

            
            }

            // Points the list* cursor at the first event before scripts are told the replay is
            // ready; with a count of 0, row 0 still holds whatever an earlier replay left there.
            updateBattleEvent(0);
            BloxEvent("ReplayCooking");


        }


    }

    /// <summary>
    /// Saves the current* building values to request 4; callers set them, for example via
    /// updateCurrentBuilding, before starting it, and the buildingtype argument is not sent.
    /// </summary>
    IEnumerator addBuilding(int buildingtype)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=4";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=4";
            }
            else
            {
                finalurl = urln + "request=4";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("uuid", uniqueguid);
        form.AddField("xid", uniqueguid);
        form.AddField("bn", currentbuildingname);
        form.AddField("bld", currentbuildingid);
        form.AddField("lvl", currentbuildinglevel);
        form.AddField("px", currentbuildingposx.ToString(CultureInfo.InvariantCulture));
        form.AddField("pz", currentbuildingposz.ToString(CultureInfo.InvariantCulture));
        form.AddField("st", currentbuildingstate);
        

        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;
        }

    }

    /// <summary>
    /// Removes the unit at station idstation through request 20, also posting typeremovedunit,
    /// idaccount and armypower; the reply is only stored in kecode.
    /// </summary>
    IEnumerator deleteUnit(int idstation)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=20";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=20";
            }
            else
            {
                finalurl = urln + "request=20";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("ids", idstation);
        form.AddField("typ", typeremovedunit);
        form.AddField("ido", idaccount);
        form.AddField("ap", armypower);


        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;
        }

    }

    /// <summary>
    /// Sends the attacker's progression to request 21 for idaccount, taking score, xp, coins and
    /// crystals from the attacker* fields.
    /// </summary>
    IEnumerator sendlevelup()
    {
        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=21";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=21";
            }
            else
            {
                finalurl = urln + "request=21";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("idc", idaccount);
        form.AddField("plv", attackerscore);
        form.AddField("px", attackerxp);
        form.AddField("pc", attackercoins);
        form.AddField("ps", attackercrystals);
        form.AddField("ymm", ymr);
        

        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            // After a successful send, coins and crystals are zeroed, so later requests that post
            // them, such as battleSequence, send 0 unless they are reassigned.
            attackercoins = 0;  //prevent abuse
            attackercrystals = 0;

        }
    }

    /// <summary>
    /// Posts account values and two unit counters to request 22 and fires mapwiped on success; the
    /// reply text is not read.
    /// </summary>
    IEnumerator clearmap()
    {
        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=22";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=22";
            }
            else
            {
                finalurl = urln + "request=22";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("idc", idaccount);
        // The "idp" field is the account id plus a fixed offset; for example, account 10 sends
        // 1244.
        form.AddField("idp", (idaccount+1234));
        form.AddField("idm", countscout);
        form.AddField("ids", countgunner);


        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            BloxEvent("mapwiped");
        }

    }

    /// <summary>
    /// GETs the sync endpoint and parses the reply as an integer into lastmicrotime; a non-integer
    /// or out-of-range reply throws and donefastcheck does not fire.
    /// </summary>
    IEnumerator fastcheck()
    {
        WWW download = new WWW(urlsync);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            lastmicrotime = int.Parse(kecode);
            BloxEvent("donefastcheck");
        }
    }

    /// <summary>
    /// Identical to fastcheck apart from the event it fires, so scripts can tell the two callers
    /// apart.
    /// </summary>
    IEnumerator ultrafastcheck()
    {
        WWW download = new WWW(urlsync);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            lastmicrotime = int.Parse(kecode);
            BloxEvent("doneultra");
        }
    }

    /// <summary>
    /// Loads the base of accountid through request 7 into the building arrays and, in game mode 2,
    /// tallies unit counts before firing a faction-specific ready event.
    /// </summary>
    IEnumerator getBase(int accountid)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=7";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=7";
            }
            else
            {
                finalurl = urln + "request=7";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("xi", accountid);



        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("earlyerror");
        }
        else
        {
            // Only buildingid is cleared; the other building arrays keep rows from earlier loads
            // beyond the new count.
            Array.Clear(buildingid, 0, buildingid.Length);
            // Get result and cleanup response if needed
            kecode = download.text;
            string[] premyd = new string[200];
            string[] mydata = new string[200];
            string[] dataeach = new string[200];


            premyd = download.text.Split('+');

       
            // The marker "NO BASE!" means the account has no base: earlyerror fires, and
            // buildingsready and totalBuildings stay untouched.
            if (premyd[0] != "NO BASE!")
            {
                totalBuildings = 0;
                // The count must be at most 200 and at most the number of '*' records, or the loop
                // below throws.
                totalBuildings = int.Parse(premyd[0]);
                mydata = premyd[1].Split('*');

                //link-0 premyd 
                //link-1 mydata
                //link-2 dataeach
                for (int i = 0; i < totalBuildings; i++)
                {
                    dataeach = mydata[i].Split('|');

                    // Fields map in order: id, name, level, x, z, state, started (kept as text),
                    // complete and station id; positions use invariant-culture parsing.
                    buildingid[i] = int.Parse(dataeach[0]);
                    buildingname[i] = dataeach[1];
                    buildinglevel[i] = int.Parse(dataeach[2]);
                    buildingposx[i] = float.Parse(dataeach[3], CultureInfo.InvariantCulture);
                    buildingposz[i] = float.Parse(dataeach[4], CultureInfo.InvariantCulture);
                    buildingstate[i] = int.Parse(dataeach[5]);
                    buildingstarted[i] = dataeach[6];
                    buildingcomplete[i] = int.Parse(dataeach[7]);
                    idunitstation[i] = int.Parse(dataeach[8]);

                }

                // In mode 2, each building id from 3 to 12 adds one to its unit counter, and other
                // ids are ignored. Counters are only incremented here, so two buildings with id 4
                // raise countscout by 2 on top of its previous value.
                if (currentgamemode == 2)
                {

                    for (int j = 0; j < totalBuildings; j++)
                    {
                        if (buildingid[j] == 3) { countzombie = countzombie + 1; }
                        else if (buildingid[j] == 4) { countscout = countscout + 1; }
                        else if (buildingid[j] == 5) { countresilient = countresilient + 1; }
                        else if (buildingid[j] == 6) { countgunner = countgunner + 1; }
                        else if (buildingid[j] == 7) { countenraged = countenraged + 1; }
                        else if (buildingid[j] == 8) { countsniper = countsniper + 1; }
                        else if (buildingid[j] == 9) { countmutant = countmutant + 1; }
                        else if (buildingid[j] == 10) { countrpg = countrpg + 1; }
                        else if (buildingid[j] == 11) { countambusher = countambusher + 1; }
                        else if (buildingid[j] == 12) { countassault = countassault + 1; }
                    }

                }

                // Loads row 0 into the current* cursor before the ready events fire.
                updateCurrentBuilding(0);
                
                buildingsready = true;
                // Faction 1 gets the humans event, and any other faction value gets the zombies
                // event.
                if (playerfaction == 1)
                {
                    BloxEvent("BaseReadyHumans");
                }
                else
                {
                    BloxEvent("BaseReadyZombies");
                }
                
            }
            else{
                BloxEvent("earlyerror");
                
            }

        }

    }

    /// <summary>
    /// Loads a base for battle through the same request 7 reply format as getBase, but without
    /// clearing buildingid or tallying units.
    /// </summary>
    IEnumerator getBattleBase(int accountid)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=7";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=7";
            }
            else
            {
                finalurl = urln + "request=7";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("xi", accountid);



        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("earlyerror");
        }
        else
        {
            // Get result and cleanup response if needed
            kecode = download.text;
            string[] premyd = new string[200];
            string[] mydata = new string[200];
            string[] dataeach = new string[200];


            premyd = download.text.Split('+');


            // With "NO BASE!", parsing is skipped but the code below still marks buildings ready
            // and fires the faction event, so totalBuildings and the arrays keep their previous
            // contents.
            if (premyd[0] != "NO BASE!")
            {
                totalBuildings = 0;
                totalBuildings = int.Parse(premyd[0]);
                mydata = premyd[1].Split('*');

                //link-0 premyd 
                //link-1 mydata
                //link-2 dataeach
                for (int i = 0; i < totalBuildings; i++)
                {
                    dataeach = mydata[i].Split('|');

                    buildingid[i] = int.Parse(dataeach[0]);
                    buildingname[i] = dataeach[1];
                    buildinglevel[i] = int.Parse(dataeach[2]);
                    buildingposx[i] = float.Parse(dataeach[3], CultureInfo.InvariantCulture);
                    buildingposz[i] = float.Parse(dataeach[4], CultureInfo.InvariantCulture);
                    buildingstate[i] = int.Parse(dataeach[5]);
                    buildingstarted[i] = dataeach[6];
                    buildingcomplete[i] = int.Parse(dataeach[7]);
                    idunitstation[i] = int.Parse(dataeach[8]);

                }

                updateCurrentBuilding(0);

            }
            
            

            buildingsready = true;
            if (playerfaction == 1)
            {
                BloxEvent("BaseReadyHumans");
            }
            else
            {
                BloxEvent("BaseReadyZombies");
            }

        }

    }

    /// <summary>
    /// Fetches wave data from the content endpoint (request 1) for the given wave and faction, also
    /// posting chargecoins and chargesupplies; a reply starting with "X2" fills the apoc* fields.
    /// </summary>
    IEnumerator getWave(int wave)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urlapocn + "request=1";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urlapocs + "request=1";
            }
            else
            {
                finalurl = urlapocn + "request=1";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("ww", wave);
        form.AddField("fc", playerfaction);
        form.AddField("pl", idaccount);
        form.AddField("mn", chargecoins);
        form.AddField("cr", chargesupplies);

        using (UnityWebRequest www = UnityWebRequest.Post(finalurl, form))
        {
            yield return www.SendWebRequest();

            
            // Either a network failure or an HTTP error status fires earlyerror; no apoc* field is
            // changed then.
            if (www.isNetworkError || www.isHttpError)
            {
               
                BloxEvent("earlyerror");
            }
            else
            {
                // Substring(0, 2) requires a reply of at least two characters, and a shorter reply
                // throws here. A reply with any other prefix fires no event at all.
                string starter = www.downloadHandler.text.Substring(0, 2);

                
                if (starter == "X2")
                {
                    //Split the response into the expected parts
                    string[] responseParts = www.downloadHandler.text.Split('|');
                    
                    // Field 2 is skipped. int.TryParse writes 0 when a field is not a number, so a
                    // bad field zeroes its target rather than keeping the old value; fewer than
                    // eleven fields throws on indexing.
                    int.TryParse(responseParts[1], out apoctotales);
                    int.TryParse(responseParts[3], out apocone);
                    int.TryParse(responseParts[4], out apoctwo);
                    int.TryParse(responseParts[5], out apocthree);
                    int.TryParse(responseParts[6], out apocfour);
                    int.TryParse(responseParts[7], out apocprimera);
                    int.TryParse(responseParts[8], out apocsegunda);
                    int.TryParse(responseParts[9], out apoctercera);
                    int.TryParse(responseParts[10], out apocwavecost);


                    BloxEvent("gotwave");
                }

            }


        }
    }

    /// <summary>
    /// Sends the player's wave progress, ability choices, xp and score to request 2 of the content
    /// endpoint; success fires no event, and only network or HTTP errors are reported.
    /// </summary>
    IEnumerator updatePlayerWave()
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urlapocn + "request=2";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urlapocs + "request=2";
            }
            else
            {
                finalurl = urlapocn + "request=2";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("pl", idaccount);
        form.AddField("iw", playerwave);
        form.AddField("mn", chargecoins);
        form.AddField("cr", chargesupplies);     
        form.AddField("pr", abilityone);
        form.AddField("se", abilitytwo);
        form.AddField("te", abilitythree);
        form.AddField("pir", apocexperience);
        form.AddField("pnl", attackerxp);
        form.AddField("scr", attackerscore);
        form.AddField("at", actiontime.ToString(CultureInfo.InvariantCulture));
        form.AddField("vd", defenderxp);
        
        

        using (UnityWebRequest www = UnityWebRequest.Post(finalurl, form))
        {
            yield return www.SendWebRequest();


            if (www.isNetworkError || www.isHttpError)
            {
                
                BloxEvent("earlyerror");
            }

        }

    }

    /// <summary>
    /// Asks request 4 of the content endpoint for the cost of the given wave; a reply starting with
    /// "X3" stores field 1 into chargesupplies and fires apocwavecost.
    /// </summary>
    IEnumerator GetWaveCost(int wave)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urlapocn + "request=4";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urlapocs + "request=4";
            }
            else
            {
                finalurl = urlapocn + "request=4";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("wvc", wave);

        

        using (UnityWebRequest www = UnityWebRequest.Post(finalurl, form))
        {
            yield return www.SendWebRequest();


            if (www.isNetworkError || www.isHttpError)
            {
               
                BloxEvent("earlyerror");
            }
            else
            {
                string starter = www.downloadHandler.text.Substring(0, 2);

                

                if (starter == "X3")
                {
                    //Split the response into the expected parts
                    string[] responseParts = www.downloadHandler.text.Split('|');
                    // If field 1 is not a number, TryParse sets chargesupplies to 0 while
                    // apocwavecost still fires.
                    int.TryParse(responseParts[1], out chargesupplies);
                    

                    BloxEvent("apocwavecost");
                }
                else
                {
                    

                    // Unlike getWave, a reply with an unexpected prefix is reported as earlyerror.
                    BloxEvent("earlyerror");
                }


            }


        }
    }

    /// <summary>
    /// Submits the finished battle to request 1 and confirms victory or defeat. The losing side's
    /// score is sign-flipped before sending, and a winning reply may replace attackerscore.
    /// </summary>
    IEnumerator battleSequence()
    {

        // If the owner won, the defender's score goes negative; otherwise the attacker's does. For
        // example, an attackerscore of 30 in a lost battle is sent as -30 and stays -30 locally.
        if (battleownerid == winnerid)
        {
            defenderscore = defenderscore * -1;
        }
        else
        {
            attackerscore = attackerscore * -1;
        }

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=1";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=1";
            }
            else
            {
                finalurl = urln + "request=1";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("btt", battleid);
        form.AddField("owr", battleownerid);
        form.AddField("wid", winnerid);
        // The "lid" field is filled from enemyid; the loserid field is not used here.
        form.AddField("lid", enemyid);
        form.AddField("ttl", totalevents);
        form.AddField("evv", eventlist);
        form.AddField("axp", attackerxp);
        form.AddField("asc", attackerscore);
        form.AddField("aco", attackercoins);
        form.AddField("acr", attackercrystals);
        form.AddField("dxp", defenderxp);
        form.AddField("dsc", defenderscore);
        form.AddField("tmr", battletime.ToString(CultureInfo.InvariantCulture));
        form.AddField("acy", playertrophies);
        form.AddField("dcy", enemytrophies);
        form.AddField("bru", bonusrecused);
        form.AddField("bxu", bonusxpused);
        form.AddField("blu", bonusluck);
        form.AddField("fwd", gonefirstwin);
        form.AddField("abf", abilityone);
        form.AddField("abs", abilitytwo);
        form.AddField("abt", abilitythree);
        form.AddField("mis", missions);
        form.AddField("ymm", ymr);
        
        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            // Something went wrong, handle it here
            BloxEvent("mainerror");
        }
        else
        {
            // Get result and cleanup response if needed
            string kecode  = download.text;
            


            // Only a winning owner inspects the reply; a loss fires ConfirmDefeat whatever the
            // server answered.
            if (battleownerid == winnerid)
            {

                if (kecode == "ERRR")
                {
                    //THERE IS AT LEAST ONE ERROR, NOT COUNT VICTORY
                    //GENERIC ERROR
                    BloxEvent("mainerror");

                }
                else
                {

                    int parsed_int;

                    // A numeric reply overwrites attackerscore; a non-numeric reply other than
                    // "ERRR" leaves it unchanged, and victory is still confirmed.
                    if (int.TryParse(kecode, out parsed_int))
                    {
                        attackerscore = parsed_int;

                    }

                    BloxEvent("ConfirmVictory");

                }



            }
            else
            {

                BloxEvent("ConfirmDefeat");

            }
           

        }


    }

    /// <summary>
    /// Copies replay row i into the list* fields; i must be from 0 to 449, and only rows below
    /// totalBattleEvents hold data from the latest replay.
    /// </summary>
    public void updateBattleEvent(int i)
    {
        listEventid = battleevent[i];
        listIdobject = battleobject[i];
        listKilled = battlekilled[i];
        listLevel = battlelevel[i];
        listType = battletype[i];
        listPosx = battleposx[i];
        listPosy = battleposy[i];
        listPosz = battleposz[i];
        listTimecode = battletimecode[i];
        listEffect = battleeffect[i];
        listDamage = battledamage[i];
        listReference = battlereference[i];
    }

    /// <summary>
    /// Copies building row i into the current* fields; i must be from 0 to 199, and only rows below
    /// totalBuildings come from the latest load.
    /// </summary>
    public void updateCurrentBuilding(int i)
    {
        currentbuildingid = buildingid[i];
        currentbuildinglevel = buildinglevel[i];
        currentbuildingname = buildingname[i];
        currentbuildingposx = buildingposx[i];
        currentbuildingposz = buildingposz[i];
        currentbuildingstate = buildingstate[i];
        currentbuildingstarted = buildingstarted[i];
        currentbuildingcomplete = buildingcomplete[i];
        currentunitidstation = idunitstation[i];
        

    }

    /// <summary>
    /// Same loading and mode 2 unit tally as getBase, but it always fires UpdateMapWaves instead of
    /// a faction-specific event.
    /// </summary>
    IEnumerator getBaseWaves(int accountid)
    {

        string finalurl;
        if (comtype == 0)
        {
            finalurl = urln + "request=7";
        }
        else
        {
            if (comtype == 1)
            {
                finalurl = urls + "request=7";
            }
            else
            {
                finalurl = urln + "request=7";
            }

        }

        WWWForm form = new WWWForm();
        form.AddField("xi", accountid);



        WWW download = new WWW(finalurl, form);
        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("earlyerror");
        }
        else
        {
            // As in getBase, only buildingid is cleared before the new rows are written.
            Array.Clear(buildingid, 0, buildingid.Length);
            // Get result and cleanup response if needed
            kecode = download.text;
            string[] premyd = new string[200];
            string[] mydata = new string[200];
            string[] dataeach = new string[200];


            premyd = download.text.Split('+');


            if (premyd[0] != "NO BASE!")
            {
                totalBuildings = 0;
                totalBuildings = int.Parse(premyd[0]);
                mydata = premyd[1].Split('*');

                //link-0 premyd 
                //link-1 mydata
                //link-2 dataeach
                for (int i = 0; i < totalBuildings; i++)
                {
                    dataeach = mydata[i].Split('|');

                    buildingid[i] = int.Parse(dataeach[0]);
                    buildingname[i] = dataeach[1];
                    buildinglevel[i] = int.Parse(dataeach[2]);
                    buildingposx[i] = float.Parse(dataeach[3], CultureInfo.InvariantCulture);
                    buildingposz[i] = float.Parse(dataeach[4], CultureInfo.InvariantCulture);
                    buildingstate[i] = int.Parse(dataeach[5]);
                    buildingstarted[i] = dataeach[6];
                    buildingcomplete[i] = int.Parse(dataeach[7]);
                    idunitstation[i] = int.Parse(dataeach[8]);

                }

                if (currentgamemode == 2)
                {

                    // Counters are incremented on top of their current values, so they must be
                    // zeroed elsewhere before this runs if a fresh tally is wanted.
                    for (int j = 0; j < totalBuildings; j++)
                    {
                        if (buildingid[j] == 3) { countzombie = countzombie + 1; }
                        else if (buildingid[j] == 4) { countscout = countscout + 1; }
                        else if (buildingid[j] == 5) { countresilient = countresilient + 1; }
                        else if (buildingid[j] == 6) { countgunner = countgunner + 1; }
                        else if (buildingid[j] == 7) { countenraged = countenraged + 1; }
                        else if (buildingid[j] == 8) { countsniper = countsniper + 1; }
                        else if (buildingid[j] == 9) { countmutant = countmutant + 1; }
                        else if (buildingid[j] == 10) { countrpg = countrpg + 1; }
                        else if (buildingid[j] == 11) { countambusher = countambusher + 1; }
                        else if (buildingid[j] == 12) { countassault = countassault + 1; }
                    }

                }

                updateCurrentBuilding(0);

                buildingsready = true;
                BloxEvent("UpdateMapWaves");
            }
            else
            {
                BloxEvent("earlyerror");

            }

        }

    }

    /// <summary>
    /// The float overload of Random.Range includes both ends, so myfloat lies from 0.3 to 1.0
    /// inclusive.
    /// </summary>
    public void getfloat()
    {
        myfloat = UnityEngine.Random.Range(0.3f, 1f);
    }


}
