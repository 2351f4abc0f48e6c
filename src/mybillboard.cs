/*
 * Turns this object every frame to face the main camera, either matching the camera's direction or
 * pointing at its position.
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

public class mybillboard : MonoBehaviour
{
    public Transform MyCameraTransform;
    private Transform MyTransform;
    public bool alignNotLook = true;

    void Start()
    {
        MyTransform = transform;
        // Overwrites any inspector value with the camera tagged MainCamera, so such a camera must
        // exist when Start runs.
        MyCameraTransform = Camera.main.transform;
    }

    /// <summary>
    /// LateUpdate runs after the frame's Update calls, so the facing uses the camera's position for
    /// this frame.
    /// </summary>
    void LateUpdate()
    {
        if(alignNotLook)
        {
            // Copying the camera's forward keeps every billboard parallel to the view plane,
            // whatever its screen position.
            MyTransform.forward = MyCameraTransform.forward;
        }
        else
        {
            MyTransform.LookAt(MyCameraTransform, Vector3.up);
        }
    }
}
