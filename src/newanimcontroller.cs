/*
 * Drives a MeshAnimator from a character controller's horizontal speed, playing clips by index: 0
 * when slow, 1 when moving, 2 for attack and 3 for death. Dying freezes the speed-driven
 * switching, as in the other animation controllers.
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

public class newanimcontroller : MonoBehaviour
{

	public CharacterControllerBase chara;

	public MeshAnimator meshAnimator;

	State state;

	float speed;

	float prevSpeedDetect;

	public float crossfadespeed = 0.1f;

	public float minSpeedDetect = 0.2f;

	Vector3 movement = Vector3.zero;

	void Update()
	{
		// Returning early in Death keeps clip 3 from being replaced by speed changes.
		if (state == State.Controlled || state == State.Death)
			return;

		movement = chara.Velocity();
		movement.y = 0;
		speed = movement.magnitude;

		switch (state)
		{

			case State.Normal:
				// Clips are picked only when speed changes; an unchanged speed below
				// minSpeedDetect queues "assault_idle" by name instead of replaying clip 0.
				if (speed != prevSpeedDetect)
				{
					prevSpeedDetect = speed;

					// Speed exactly at minSpeedDetect counts as moving here and plays clip 1.
					if (speed < minSpeedDetect)
						meshAnimator.Play(0);
					else
						meshAnimator.Play(1);
				}
				else if (speed < minSpeedDetect)
				{
					meshAnimator.PlayQueued("assault_idle");
				}

				break;

		}


	}

	public void GoIdle()
	{
		
	}
	
	public void actordied()
	{
		state=State.Death;
		meshAnimator.Play(3);
	}
	public void actorattack()
	{
		// State stays Normal, so a later change in speed can cut the attack clip short.
		meshAnimator.Play(2);
	}

	enum State
	{
		Normal,
		Jumping,
		Falling,
		Landing,
		Death,
		Controlled
	}
}
