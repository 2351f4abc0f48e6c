/*
 * Chooses mesh animations from the character's horizontal speed every frame, and plays a one-off
 * clip for attack and for death.
 */
using UnityEngine;

public class gunneranim : MonoBehaviour {

	public plyGame.CharacterControllerBase chara;
	public FSG.MeshAnimator.MeshAnimator meshAnimator;
	
	Vector3 movement = Vector3.zero;
	
	public float crossfadespeed = 0.1f;

	State state;
	float speed = 0f;
	float prevSpeedDetect = 0f;
	public float minSpeedDetect = 0.2f;

	enum State {
		Normal,
		Jumping,
		Falling,
		Landing,
		Death,
		Controlled
	}

	void Update() {
		// Death is set by actordied and nothing shown clears it, so once dead Update never
		// switches clips again.
		if( state == State.Controlled || state == State.Death )
			return;

		movement = chara.Velocity();
		// Vertical velocity is dropped so that jumping or falling does not count as moving.
		movement.y = 0f;
		speed = movement.magnitude;
		

		switch( state ) {

		case State.Normal:
			
			// Plays a clip only when the speed changes: clip 0 below minSpeedDetect, otherwise
			// clip 1. While the speed holds steady below the threshold, the idle clip is queued to
			// follow.
			if( speed != prevSpeedDetect )
				{
				prevSpeedDetect = speed;
				if( speed < minSpeedDetect )
					{
					meshAnimator.Play( 0 );
					}
				else {
					meshAnimator.Play( 1 );
				}
				}
			else if( speed < minSpeedDetect ) {
				   meshAnimator.PlayQueued( "gunner_idle" );
				   
				 }
			break;

		default:
			break;
		}
	}

	public void GoIdle()
	{

	}
	
	public void actordied() {
		state = State.Death;
		meshAnimator.Play(3);
	}
	public void actorattack() {
		meshAnimator.Play(2);
	}
	
}
