/*
 * Moves a projectile forward and, on its first contact with a collider in mymask within
 * detectionradius, raises "detonate". A hit on layer 27 clears the miss count; other hits add to
 * it, and one more non-layer-27 hit after three misses raises "nogood" and resets the count.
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

public class projectileapoc: MonoBehaviour
{
	public Vector3 enemyposition;

    public bool detecting = true;

    public float detectionradius = 15f;

    public LayerMask mymask;

    public GameObject detectednpc;
    public GameObject engagedto;

    /// <summary>
    /// Units per second along the object's own forward direction.
    /// </summary>
    public float speed=20f;

    private int numFound;

    public int misses;

    /// <summary>
    /// Single-slot buffer: only one collider is looked at, and no array is allocated each frame.
    /// </summary>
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
            // The sphere test runs every frame until something is found.
            numFound = Physics.OverlapSphereNonAlloc(transform.position, detectionradius, overlapResultsRocket, mymask);
            if(numFound>0)
            {
                detectednpc=overlapResultsRocket[0].gameObject;
                // Turning detection off makes the projectile detonate once; it keeps flying until
                // something else stops it.
                detecting=false;
                if(detectednpc.layer==27)
                {
                    misses=0;
                }
                else
                {
                    // Four detections in a row off layer 27 are needed: the first three raise
                    // misses to 3, and the fourth raises "nogood" and resets it to 0.
                    if(misses>=3)
                    {
                        BloxEvent("nogood");
                        misses=0;
                    }
                    else
                    {
                        misses++;
                    }
                }
                // Raised on every detection, after any "nogood".
                BloxEvent("detonate");
            }
        }
    }
}
