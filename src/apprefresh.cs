/*
 * Fetches one integer from the sync endpoint in three coroutine variants that differ only in the
 * plyBlox event raised on success ("donefastcheck", "doneultra", "donemicro"). Each stores the raw
 * body in kecode and its parsed value in lastmicrotime; a network error raises "mainerror"
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class apprefresh : MonoBehaviour
{
    private string urlsync = "http://gameserver.example/sync.php";
    public string kecode;
    public string calculatedhash;
    public int lastmicrotime;



    public void BloxEvent(string ChiEvent)
    {
        plyBloxKit.plyBlox plyb = GetComponent<plyBloxKit.plyBlox>();
        plyb.RunEvent(ChiEvent);
    }

    IEnumerator fastcheck()
    {
        WWW download = new WWW(urlsync);
        // Suspends the coroutine until the request finishes or fails.
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            // int.Parse throws on a body that is not a whole number or exceeds the Int32 range,
            // and then the success event is not raised.
            lastmicrotime = int.Parse(kecode);
            BloxEvent("donefastcheck");

        }

    }


    IEnumerator ultrafastcheck()
    {
        WWW download = new WWW(urlsync);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            lastmicrotime = int.Parse(kecode);
            BloxEvent("doneultra");

        }

    }


    IEnumerator microcheck()
    {
        WWW download = new WWW(urlsync);
        yield return download;
        if (!string.IsNullOrEmpty(download.error))
        {
            BloxEvent("mainerror");
        }
        else
        {
            kecode = download.text;
            lastmicrotime = int.Parse(kecode);
            BloxEvent("donemicro");

        }

    }







}
