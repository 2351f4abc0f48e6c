/*
 * Forwards a named event to the plyBlox component on this object.
 */
using UnityEngine;

public class CallPlyBloxEvent : MonoBehaviour
{
    public void BloxEvent(string ChiEvent)
    {
        plyBloxKit.plyBlox plyb = GetComponent<plyBloxKit.plyBlox>();
        plyb.RunEvent(ChiEvent);
    }
}
