/*
 * Drives a MeshAnimator from a plyGame character controller's horizontal speed. In the normal
 * state a change to a speed above minSpeedDetect plays clip 1, and a steady speed at or below it
 * queues "Idle". actordied plays clip 3 and stops updates; actorattack plays clip 2 without
 * changing state.
 */
using UnityEngine;
using plyGame;
using FSG.MeshAnimator;

/// <summary>
/// Controls the MeshAnimator component from the character controller's movement.
/// </summary>
public class crawleranim : MonoBehaviour
{
    public CharacterControllerBase chara;
    public MeshAnimator meshAnimator;
	private State state;
    public float speed;
    public float prevSpeedDetect;
    public float minSpeedDetect = 2.9f;

    private Vector3 movement = Vector3.zero;
    public int prevframe;
    public int currframe;

    void Update()
    {
        // If being controlled by cutscene or dying, do nothing.
        if (state == State.Controlled || state == State.Death) { return; }

        movement = chara.Velocity();
        // Drops vertical velocity so jumping or falling does not count as moving.
        movement.y = 0;
        speed = movement.magnitude;

        
        switch (state)
        {
           
            

           case State.Normal:
            // A speed that changed but stays at or below the threshold does nothing; idle is
            // queued only once speed repeats, e.g. 0 then 0.
            if (speed != prevSpeedDetect)
            {
            	prevSpeedDetect = speed;
            	if (speed > minSpeedDetect)
            	{ meshAnimator.Play(1); }
            }
            else if (speed <= minSpeedDetect)
            { meshAnimator.PlayQueued("Idle"); }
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


    public void updatecurrentframe()
    {
        currframe = meshAnimator.currentFrame;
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
