/*
 * Plays DOTween punch-scale bounces on this object or on targetbouncer.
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

public class punchimage : MonoBehaviour
{
    public Vector3 expandto;

	public float bouncetime;

	public GameObject targetbouncer;

    /// <summary>
    /// With vibrato 0 and elasticity 0, the scale goes out by expandto once and returns over
    /// bouncetime seconds.
    /// </summary>
    public void puncheffect()
    {
		DOTween.Init();
		
        transform.DOPunchScale(expandto, bouncetime, 0, 0);
	}

	public void puncheffecttarget()
    {
		DOTween.Init();
		
        targetbouncer.transform.DOPunchScale(expandto, bouncetime, 0, 0);
	}

	/// <summary>
	/// Fixed bounce: a 0.1 scale punch over 3 seconds with 10 vibrations, ignoring expandto and
	/// bouncetime.
	/// </summary>
	public void punchboost()
	{
		DOTween.Init();

		targetbouncer.transform.DOPunchScale(new Vector3 (0.1f, 0.1f, 0.1f), 3f, 10, 0);
	}

	public void puncheffectAbility()
	{
		DOTween.Init();
		
        transform.DOPunchScale(expandto, bouncetime, 0, 0);
	}

	public void punchEffectCollect()
	{
		DOTween.Init();
		
        // Uses a fixed one-second duration with 10 vibrations and full elasticity instead of
        // bouncetime.
        targetbouncer.transform.DOPunchScale(expandto, 1, 10, 1);
	}

}
