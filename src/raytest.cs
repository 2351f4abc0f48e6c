/*
 * Finds a nearby collider on layer 27 or layer 19 and stores it in detectednpc, raising
 * "TryToEngage" when the zombie or human search finds one. Each search clears detectednpc first,
 * so null afterward means nothing was found.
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

public class raytest: MonoBehaviour
{
    public GameObject detectednpc;

    public LayerMask mymask;

    public float detectionradius = 15f;

    private int numFound;

    /// <summary>
    /// One slot, so each search keeps a single collider however many are in range.
    /// </summary>
    private Collider[] overlapResults = new Collider[1];

    public int detectionmode;

    public void BloxEvent(String ChiEvent)
    {
	    plyBlox ply = GetComponent<plyBlox>();
	    ply.RunEvent(ChiEvent);
    }

    public void findTargetEnemy()
    {
        detectednpc=null;
        if(detectionmode == 1)
        {
            // 1 << 27 builds a mask holding only layer 27; the radius here is fixed at 10 and
            // ignores detectionradius.
            numFound = Physics.OverlapSphereNonAlloc(transform.position, 10f, overlapResults, 1 << 27);
        }
        else
        {
            numFound = Physics.OverlapSphereNonAlloc(transform.position, 10f, overlapResults, 1 << 19);
        }
        
        if(numFound>0)
        {
            detectednpc=overlapResults[0].gameObject;
	    }
    }

    public void findZombies()
    {
        detectednpc=null;
        
        // A 3-unit search runs first so something very close is picked before the wider
        // detectionradius search runs.
        numFound = Physics.OverlapSphereNonAlloc(transform.position, 3f, overlapResults, 1 << 27);
        if(numFound>0)
        {
            detectednpc=overlapResults[0].gameObject;
            BloxEvent("TryToEngage");
        }
        else
        {
            numFound = Physics.OverlapSphereNonAlloc(transform.position, detectionradius, overlapResults, 1 << 27);
            if(numFound>0)
            {
                detectednpc=overlapResults[0].gameObject;
                BloxEvent("TryToEngage");
            }
        }
    }

    public void findHumans()
    {
        detectednpc=null;

        // Same two-step search as findZombies, but on layer 19.
        numFound = Physics.OverlapSphereNonAlloc(transform.position, 3f, overlapResults, 1 << 19);
        if(numFound>0)
        {
            detectednpc=overlapResults[0].gameObject;
            BloxEvent("TryToEngage");
        }
        else
        {
            numFound = Physics.OverlapSphereNonAlloc(transform.position, detectionradius, overlapResults, 1 << 19);
            if(numFound>0)
            {
                detectednpc=overlapResults[0].gameObject;
                BloxEvent("TryToEngage");
            }
        }
    }
}
