/*
 * Holds the state of one battle actor and turns it into server messages. battleEvent posts the
 * actor's event fields to the dispatch endpoint, while buildCreateChain and buildKillChain format
 * the same fields into a pipe-delimited string in outgoingChain. Floats are written with the
 * invariant culture, so decimals use a period on every device. getMD5 returns an uppercase hex MD5
 * digest, and sourceValidation joins device name, model and OS into resultado and logs it.
 */
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class brain : MonoBehaviour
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
    public int idaccount;
    public int idbattle;
    public string actorobject;
    public string engagedto;
    public Vector3 mylocation;
    public int effect;	
    public int damage;
    public string generatedname;
    public int actortype;
    public int actor;
    public int actorlevel;
    public float actiontime;
    public int posx;
    public int posy;
    public int posz;
    public int battleid;
    public int sequenceid;
    public string incomingChain;
    public string incomingKill;
    public string outgoingChain;

    private string username;
    private string usermd5;
    private string resultado;

    private void sourceValidation()
    {

        resultado = SystemInfo.deviceName + SystemInfo.deviceModel + SystemInfo.operatingSystem;
        Debug.Log(resultado);
    }


    public string getMD5(string input)
    {
        MD5 md5Hash = MD5.Create();
        // ASCII encoding turns each non-ASCII character into '?' before hashing, so such inputs
        // can share a digest.
        byte[] data = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5Hash.ComputeHash(data);

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "X2" writes each byte as two uppercase hex digits, giving 32 characters for the
            // 16-byte digest.
            sb.Append(hash[i].ToString("X2"));

        }

        return sb.ToString();
    }

    /// <summary>
    /// Posts one event with request=1; on failure it only logs, raises no plyBlox event and leaves
    /// kecode at its previous value.
    /// </summary>
    IEnumerator battleEvent(int eventid)
    {
        string finalurl;
        if (comtype == 0)
        { finalurl = urln + "request=1"; }
        else if (comtype == 1)
        { finalurl = urls + "request=1"; }
        else
        { finalurl = urln + "request=1"; }
        WWWForm form = new WWWForm();

        form.AddField("uuid", uniqueguid);
        form.AddField("bid", battleid);
        form.AddField("eid", eventid);
        form.AddField("sid", sequenceid);
        form.AddField("acx", mylocation.x.ToString(CultureInfo.InvariantCulture));
        form.AddField("acy", mylocation.y.ToString(CultureInfo.InvariantCulture));
        form.AddField("acz", mylocation.z.ToString(CultureInfo.InvariantCulture));
        form.AddField("tmr", actiontime.ToString(CultureInfo.InvariantCulture));
        form.AddField("ida", actorobject);
        form.AddField("ide", engagedto);
        form.AddField("aid", actor);
        form.AddField("aty", actortype);
        form.AddField("alv", actorlevel);
        form.AddField("eff", effect);
        form.AddField("dmg", damage);

        WWW download = new WWW(finalurl, form);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            UnityEngine.Debug.Log("Error downloading: " + download.error);
        }
        else
        {
            kecode = download.text;

        }
    }

    public void buildCreateChain()
    {
        // Nine fields: kind 1, object, x, y, z, type, level, time, sequence; e.g. object "u7" at
        // (1.5, 0, 2), type 3, level 2, time 10.25, sequence 4 gives "1|u7|1.5|0|2|3|2|10.25|4".
        outgoingChain = "1|" + actorobject + "|" + mylocation.x.ToString(CultureInfo.InvariantCulture) + "|" + mylocation.y.ToString(CultureInfo.InvariantCulture) + "|" + mylocation.z.ToString(CultureInfo.InvariantCulture) + "|" + actortype.ToString() + "|" + actorlevel.ToString() + "|" + actiontime.ToString(CultureInfo.InvariantCulture) + "|" + sequenceid.ToString();

    }
    public void buildKillChain()
    {
        // Keeps the nine-field layout of the create chain with position and level zeroed, e.g.
        // "2|u7|0|0|0|3|0|10.25|4".
        outgoingChain = "2|" + actorobject + "|0|0|0|" + actortype.ToString() +"|0|" + actiontime.ToString(CultureInfo.InvariantCulture) + "|" + sequenceid.ToString() ;

    }


}
