/*
 * Forces a garbage collection and then raises "cleaned", or asks Unity to unload assets that are
 * no longer referenced.
 */
using System;
using UnityEngine;

public class gcadmin : MonoBehaviour
{
 public void BloxEvent(string ChiEvent)
{
plyBloxKit.plyBlox localBlox = this.GetComponent<plyBloxKit.plyBlox>();
localBlox.RunEvent( ChiEvent );
}

public void goclean()
{
System.GC.Collect();
BloxEvent("cleaned");
}

public void optimem()
{
Resources.UnloadUnusedAssets();
}
}
