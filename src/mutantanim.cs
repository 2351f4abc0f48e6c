/*
 * Drives a MeshAnimator from a character controller's horizontal speed, switching between named
 * walk and idle clips. actordied and actorattack are called from outside to play one-off clips;
 * dying also freezes the speed-driven switching for good.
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

public class mutantanim : MonoBehaviour
{

	public CharacterControllerBase chara;

	public MeshAnimator meshAnimator;

	/// <summary>
	/// Never assigned except by actordied, so it starts as Normal, the enum's first member.
	/// </summary>
	State state;

	float speed;

	float prevSpeedDetect;

	public float minSpeedDetect = 0.2f;

	Vector3 movement = Vector3.zero;

	void Update()
	{
		// Returning early in Death stops the speed logic from replacing the "dead" clip.
		if (state == State.Controlled || state == State.Death)
			return;

		movement = chara.Velocity();
		// Vertical velocity is dropped so jumping or falling alone does not count as walking.
		movement.y = 0;
		speed = movement.magnitude;

		switch (state)
		{

			case State.Normal:
				// Switches to walk only when speed changed this frame and exceeds minSpeedDetect.
				// An unchanged speed at or below it queues idle instead.
				if (speed != prevSpeedDetect)
				{
					prevSpeedDetect = speed;

					if (speed > minSpeedDetect)
						meshAnimator.Play("walk");
				}
				else if (speed <= minSpeedDetect)
				{
					meshAnimator.PlayQueued("idel");
				}

				break;

		}


	}
		
	public void actordied()
	{
		state=State.Death;
		// Play switches clips immediately; the state set just above keeps Update from overriding
		// it.
		meshAnimator.Play("dead");
	}
	public void actorattack()
	{
		// State is not changed, so a change in speed on a later frame can replace the attack clip
		// with walk, and an unchanged low speed queues idle after it.
		meshAnimator.Play("attack_02");
	}

	enum State
	{
		Normal,
		Jumping,
		Falling,
		Landing,
		Death,
		Attacking,
		Controlled
	}
}
