/*
 * Moves this object toward target by at most speed units per second, recomputed every frame so
 * target and speed can change at any time.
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

public class moveto : MonoBehaviour
{

	public Vector3 target;
	public float speed;

	void Update()
	{
	    var step = speed * Time.deltaTime;
	    // MoveTowards caps the move at step, so the object lands exactly on target instead of
	    // overshooting it.
	    transform.position = Vector3.MoveTowards(transform.position, target, step); 
	}
    
}
