/*
 * Flies a projectile forward and raises "detonate" once, when any collider in mymask comes within
 * detectionradius.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using plyBloxKit;
using UnityEngine.Advertisements;
using DarkTonic.MasterAudio;
using DG.Tweening;
using FSG.MeshAnimator;
using plyGame;
using plyRPG;
using plyCommon;
using plyPool;
using MyBox;
using Easy.Events.Goodies;
using Easy.Events;
using EasyMobile;

public class projectileray: MonoBehaviour
{
	public Vector3 enemyposition;

    public bool detecting = true;

    public float detectionradius = 15f;

    public LayerMask mymask;

    public GameObject detectednpc;

    public float speed=20f;

    private int numFound;

    private Collider[] overlapResultsRocket = new Collider[1];

    public void BloxEvent(String ChiEvent)
	{
		plyBlox ply = GetComponent<plyBlox>();
		ply.RunEvent(ChiEvent);
	}

    void Update()
    {
        transform.position += transform.forward*speed*Time.deltaTime;
        if(detecting==true)
        {
            // The single-slot buffer only reports whether something is in range; which collider it
            // was is not kept.
            numFound = Physics.OverlapSphereNonAlloc(transform.position, detectionradius, overlapResultsRocket, mymask);
            if(numFound>0)
            {
                // Cleared so the event fires only on the first detection.
                detecting=false;
                BloxEvent("detonate");
            }
        }
    }
}
