/*
 * Decides on mouse input whether a world click should go through, leaving the answer in givego. A
 * ray from the main camera through the mouse position is tested against mymask: a hit on layer 9
 * or 25 blocks the click, while any other hit, or none at all, lets it through. The three checks
 * differ only in whether a release or a held button counts and in which layers block.
 */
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

public class objectHitInfo : MonoBehaviour
{
    /// <summary>
    /// Only colliders on layers in this mask are hit by the ray, so the layer checks below only see
    /// those layers.
    /// </summary>
    public LayerMask mymask;

    public bool givego;

    void Start()
    {
        givego=false;
    }

    private void CheckClicked()
    {
        // True only on the frame the left button is released, so givego is true for at most that
        // one frame per click.
        if(Input.GetMouseButtonUp(0))
        {
            RaycastHit hit = new RaycastHit();
            // Infinite distance means any collider in mymask along the ray can block the click,
            // however far away.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, mymask))
            {
                if(hit.collider.gameObject.layer == 9 || hit.collider.gameObject.layer == 25)
                {
                    givego=false;
                }
                else
                {
                    givego=true;
                }
            }
            else
            {
                // Hitting nothing counts as a go, so clicks on empty space pass.
                givego=true;
            }    
        }
        else
        {
            givego=false;
        }
    }

    private void CheckClickedMulti()
    {
        // Unlike CheckClicked, this holds the test on every frame the button is down, so givego
        // can stay true across a drag.
        if(Input.GetMouseButton(0))
        {
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, mymask))
            {
                if(hit.collider.gameObject.layer == 9 || hit.collider.gameObject.layer == 25)
                {
                    givego=false;
                }
                else
                {
                    givego=true;
                }
            }
            else
            {
                givego=true;
            }    
        }
        else
        {
            givego=false;
        }
    }

    private void CheckClickedAbility()
    {
        if(Input.GetMouseButtonUp(0))
        {
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, mymask))
            {
                // Only layer 9 blocks here; a hit on layer 25 gives a go, unlike the other two
                // checks.
                if(hit.collider.gameObject.layer == 9 )
                {
                    givego=false;
                }
                else
                {
                    givego=true;
                }
            }
            else
            {
                givego=true;
            }    
        }
        else
        {
            givego=false;
        }
    }
}
