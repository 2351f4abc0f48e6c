/*
 * Uses the same speed-driven MeshAnimator control as crawleranim, with a default threshold of 0.2
 * and the idle clip "Idle_01". actordied plays clip 3 and stops updates; actorattack plays clip 2.
 */
using UnityEngine;
using plyGame;
using FSG.MeshAnimator;

/// <summary>
/// Controls the MeshAnimator component from the character controller's movement.
/// </summary>
public class enragedanim : MonoBehaviour
{
    public CharacterControllerBase chara;
    public MeshAnimator meshAnimator;
	private State state;
    private float speed;
    private float prevSpeedDetect;
    public float minSpeedDetect = 0.2f;

    private Vector3 movement = Vector3.zero;
    

    void Update()
    {
        // If being controlled by cutscene or dying, do nothing.
        if (state == State.Controlled || state == State.Death) { return; }

        movement = chara.Velocity();
        movement.y = 0;
        speed = movement.magnitude;

        
        switch (state)
        {
           
            

           case State.Normal:
            // Clip 1 starts only when speed changes, so a steady speed above the threshold does
            // not restart it each frame.
            if (speed != prevSpeedDetect)
            {
            	prevSpeedDetect = speed;
            	if (speed > minSpeedDetect)
            	{ meshAnimator.Play(1); }
            }
            else if (speed <= minSpeedDetect)
            { meshAnimator.PlayQueued("Idle_01"); }
            break;
          
        }
        
    }


    

    public void actordied()
    {
        state = State.Death;
        meshAnimator.Play(3);
        
    }

    public void actorattack()
    {
        meshAnimator.Play(2);
        
    }


    

	private enum State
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
