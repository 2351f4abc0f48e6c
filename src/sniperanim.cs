/*
 * Drives a sniper unit's mesh animation from the horizontal speed of its character controller. A
 * speed change plays clip 0 or clip 1, and an idle clip is queued while stopped. Attacks play clip
 * 2. Death plays clip 3 and stops all later updates.
 */
using UnityEngine;
using plyGame;
using FSG.MeshAnimator;


public class sniperanim : MonoBehaviour
{

    State state = State.Normal;

    public CharacterControllerBase chara;

    public MeshAnimator meshAnimator;

    Vector3 movement = Vector3.zero;
    float speed = 0;
    float prevSpeedDetect = 0;

    public float crossfadespeed = 0.1f;

    public float minSpeedDetect = 0.2f;

    void Update()
    {

        if (state == State.Controlled || state == State.Death)
        {
            return;
        }

        // Movement
        movement = chara.Velocity();
        movement.y = 0;
        speed = movement.magnitude;

        switch (state)
        {
            case State.Normal:

                // Unlike the other unit scripts, a change to a speed under the threshold plays
                // clip 0 at once. The test is strict, so a speed exactly equal to minSpeedDetect
                // counts as moving.
                if (speed != prevSpeedDetect)
                {

                    prevSpeedDetect = speed;

                    if (speed < minSpeedDetect)
                    {

                        meshAnimator.Play(0);

                    }
                    else
                    {

                        meshAnimator.Play(1);

                    }

                }
                else if (speed < minSpeedDetect) {

                    meshAnimator.PlayQueued("sniper_idle");

                }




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

    public void actorattack()
    {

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
