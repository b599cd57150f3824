/*
 * Acts as a wall trigger for the loop track. When the player car enters, it sets the shared
 * DataController.isLoopModeCollidingWall lock, damages the car and sets PlayerMove's turn angle so
 * the car swings away. While the lock is set, PlayerMove ignores steering input, so the forced
 * angle plays out. Update ends the lock after wallLockTime or once the car is between 4 and 6
 * units from the world origin. Instances with isInnerWall true or false share the flag, so either
 * one can end the lock for both.
 */
using DG.Tweening;

using UnityEngine;

public class PlayerCollision : MonoBehaviour {

    float angle;
    Vector3 cross;
    public const float minTurnAngle = 135f;

    public const float wallLockTime = 1.5f;
    float timeSinceCollidingWall;
    float turnAngle=0;

    [Header("里圈碰撞体---")]
    public bool isInnerWall=true;

    void Start()
    {
        SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag!="PlayerCar")
        {
            return;
        }

        // Setting the lock first makes PlayerMove skip steering input from the next frame on.
        SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall = true;
        timeSinceCollidingWall = 0;
        SingletonBehaviour<PlayerManager>.Instance.GetPlayer().GetHurt();

        if (isInnerWall)
        {
            Vector3 playerPos = SingletonBehaviour<PlayerManager>.Instance.GetPlayer().transform.position;
            Vector3 playerDir = -SingletonBehaviour<PlayerManager>.Instance.GetPlayer().transform.forward;
            // Vector3.Angle returns 0..180 degrees, measured from the car's backward direction to
            // its position vector taken from the origin.
            angle = Vector3.Angle(playerPos, playerDir);
            cross = Vector3.Cross(playerPos, playerDir);

            // The turn is twice the gap from 90°, raised to at least 135. For example, angle 60
            // gives 60, raised to 135, and angle 10 gives 160. Results stay within 135..180.
            turnAngle = (90 - angle)*2;
            turnAngle = turnAngle < minTurnAngle ? minTurnAngle : turnAngle;
            // The sign of cross.y picks the turn direction around the vertical axis.
            if (cross.y > 0)
            {
                SingletonBehaviour<PlayerManager>.Instance.GetPlayer().GetComponent<PlayerMove>().ChangeCurrentAngle(turnAngle);
            }
            else
            {
                SingletonBehaviour<PlayerManager>.Instance.GetPlayer().GetComponent<PlayerMove>().ChangeCurrentAngle(-turnAngle);
            }
        }
        else
        {
            // The outer wall negates the position, so the angle is measured against the direction
            // toward the origin rather than away from it.
            Vector3 playerPos = -SingletonBehaviour<PlayerManager>.Instance.GetPlayer().transform.position;
            Vector3 playerDir = -SingletonBehaviour<PlayerManager>.Instance.GetPlayer().transform.forward;
            angle = Vector3.Angle(playerPos, playerDir);
            cross = Vector3.Cross(playerPos, playerDir);

            turnAngle = (90-angle)*2;
            turnAngle = turnAngle < minTurnAngle ? minTurnAngle : turnAngle;
            if (cross.y>0)
            {
                SingletonBehaviour<PlayerManager>.Instance.GetPlayer().GetComponent<PlayerMove>().ChangeCurrentAngle(turnAngle);
            }
            else
            {
                SingletonBehaviour<PlayerManager>.Instance.GetPlayer().GetComponent<PlayerMove>().ChangeCurrentAngle(-turnAngle);
            }
        }
    }

    void Update()
    {
        if (SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall)
        {
            timeSinceCollidingWall += Time.deltaTime;
            if (timeSinceCollidingWall>wallLockTime)
            {
                timeSinceCollidingWall = 0;
                SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall = false;
            }

            // A car back in the 4–6 unit band around the origin ends the lock early, before
            // wallLockTime.
            if (Vector3.Distance(SingletonBehaviour<PlayerManager>.Instance.GetPlayer().transform.position,Vector3.zero)>4
                && Vector3.Distance(SingletonBehaviour<PlayerManager>.Instance.GetPlayer().transform.position,Vector3.zero)<6)
            {
                timeSinceCollidingWall = 0;
                SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall = false;
            }
        }
        else
        {
            // The lock may have been ended by the other wall, so this wall's timer starts over too.
            timeSinceCollidingWall = 0;
        }
    }
}
