/*
 * Finds colliders on physics layer 27 within detectionradius of this object and, for each one,
 * stores its GameObject in detectednpc and raises "doblastdamage" on the plyBlox graph on the same
 * object. detectionmode 1, 2 or 3 picks a preallocated buffer of 5, 10 or 15 slots, which caps how
 * many targets one explosion reaches; any other mode finds nothing.
 */
using UnityEngine;

public class explosionrays : MonoBehaviour
{
    public int detectionmode;
    public float detectionradius = 15.0f;
    public GameObject detectednpc;
    private int numFound;

    private Collider[] overlapResultsRocket = new Collider[5];

    private Collider[] overlapResultsBomb = new Collider[10];

    private Collider[] overlapResultsMissile = new Collider[15];



    public void BloxEvent(string ChiEvent)
    {
        plyBloxKit.plyBlox plyb = GetComponent<plyBloxKit.plyBlox>();
        plyb.RunEvent(ChiEvent);
    }


    public void explode()
    {
        var pos = transform.position;
        
        if (detectionmode == 1)
        {
            // Returns how many slots were filled, at most the buffer length; extra colliders in
            // range are left out.
            numFound = Physics.OverlapSphereNonAlloc(pos, detectionradius, overlapResultsRocket, 1 << 27);

            for (int i = 0; i < numFound; i++)
            {
                detectednpc = overlapResultsRocket[i].gameObject;
                // detectednpc is overwritten on the next hit, so it names this target only while
                // its event runs.
                BloxEvent("doblastdamage");

            }
        }
        else if (detectionmode == 2)
        {

            numFound = Physics.OverlapSphereNonAlloc(pos, detectionradius, overlapResultsBomb, 1 << 27);

            for (int i = 0; i < numFound; i++)
            {
                detectednpc = overlapResultsBomb[i].gameObject;
                BloxEvent("doblastdamage");

            }
        }
        else if (detectionmode == 3)
        {

            
            numFound = Physics.OverlapSphereNonAlloc(pos, detectionradius, overlapResultsMissile, 1 << 27);

            for (int i = 0; i < numFound; i++)
            {
                detectednpc = overlapResultsMissile[i].gameObject;
                BloxEvent("doblastdamage");

            }


        }


    }


}
