/*
 * Moves the player by writing the transform directly each frame and zeroing the Rigidbody's
 * velocities. currentRotAngle collects steering input within clamps, serves as a yaw rate and
 * decays toward zero. CarVsCops drives forward, steered by that angle or by the joystick.
 * LoopDrive circles the origin before play and steers during play. PlayerCollision overrides the
 * angle through ChangeCurrentAngle and blocks input while the wall lock is set.
 */
using UnityEngine;
public class PlayerMove : MonoBehaviour {

    /// <summary>
    /// Yaw rate is currentRotAngle × rotateLerpSpeed in degrees per second; 40 × 3 turns 120° per
    /// second.
    /// </summary>
    float currentRotAngle;
    Vector3 lerpForward;
    Rigidbody rb;

    [Header("chase mode speed---")]
    public float chaseModeSpeed = 1;

    [Header("chase mode rotate speed---")]
    public float rotateLerpSpeed = 3;
    public float maxRotAngle = 40f;
    public float maxRotAngleWhenRelease = 10f;
    public float rotAngleMultiplifer = -1f;
    public float lerpForwardSpeed = 0.1f;

    [Header("loop init rot speed")]
    public float loopInitRotSpeed = 100;
    public float loopModeSpeed = 1f;

    private void OnEnable()
    {
        rb = GetComponent<Rigidbody>();
        currentRotAngle = 0;
        rb.velocity = Vector3.zero;
    }

    void Update()
    {
        // Skipping input during the wall lock keeps the angle set by ChangeCurrentAngle from being
        // overwritten.
        if (!SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall)
        {
            SetCurrentRotAngle();
        }

        if (DataController.gameMode==DataController.GameMode.CarVsCops)
        {
            ChaseModeMove();
        }
        else if(DataController.gameMode==DataController.GameMode.LoopDrive)
        {
            LoopModeMove();
        }
    }

    public void LoopModeMove()
    {
        if (DataController.topPanel!=DataController.TopPanel.InGame)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            // Before play, the car orbits the world origin at loopInitRotSpeed degrees per second.
            transform.RotateAround(Vector3.zero, Vector3.up, loopInitRotSpeed * Time.deltaTime);
        }
        else
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            transform.Rotate(0, currentRotAngle * rotateLerpSpeed * Time.deltaTime, 0);
            // Each frame moves the angle a fraction rotateLerpSpeed × deltaTime toward 0. At 60
            // fps with 3, that is 5% per frame.
            currentRotAngle = Mathf.Lerp(currentRotAngle, 0, rotateLerpSpeed * Time.deltaTime);
            transform.position += transform.forward * loopModeSpeed * Time.deltaTime;
        }
    }

    public void ChaseModeMove()
    {
        if (DataController.topPanel!=DataController.TopPanel.InGame)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            transform.position += transform.forward * chaseModeSpeed * Time.deltaTime;
            // Before play, the car faces world forward while moving ahead.
            transform.rotation = Quaternion.identity;
            lerpForward = Vector3.forward;
        }
        else
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;

            if (DataController.gameMode == DataController.GameMode.LoopDrive || DataController.operateMode==DataController.OperateMode.TwoHand)
            {
                transform.Rotate(0, currentRotAngle * rotateLerpSpeed * Time.deltaTime, 0);
                // Decays at half the loop-mode rate, so a turn lasts longer here.
                currentRotAngle = Mathf.Lerp(currentRotAngle, 0, rotateLerpSpeed * Time.deltaTime * 0.5f);
            }
            else if (DataController.gameMode==DataController.GameMode.CarVsCops && DataController.operateMode==DataController.OperateMode.OneHand)
            {
                // Maps the joystick's x and y onto the ground plane's x and z. The car turns
                // toward it by a fixed fraction, lerpForwardSpeed, each frame.
                Vector3 direction = new Vector3(SingletonBehaviour<SteeringWheel>.Instance.joyStickDir.x, 0, 
                    SingletonBehaviour<SteeringWheel>.Instance.joyStickDir.y);
                Quaternion targetRotation = Quaternion.LookRotation(direction);
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, lerpForwardSpeed);
            }
            transform.position += transform.forward * chaseModeSpeed * Time.deltaTime;
        }
    }

    void SetCurrentRotAngle()
    {
        if (SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall)
        {
            return;
        }
        currentRotAngle += SingletonBehaviour<SteeringWheel>.Instance.GetSteeringWheelRotateAngle() * rotAngleMultiplifer;
        // GetMouseButtonUp is true only on the release frame. That frame clamps the angle to ±10;
        // other frames allow ±40.
        currentRotAngle = Input.GetMouseButtonUp(0) ? Mathf.Clamp(currentRotAngle, -maxRotAngleWhenRelease, maxRotAngleWhenRelease) : Mathf.Clamp(currentRotAngle, -maxRotAngle, maxRotAngle);
    }

    public void ChangeCurrentAngle(float angle)
    {
        currentRotAngle = angle;
    }

    public void RotatePlayerTo(Vector3 dir)
    {
        transform.rotation = Quaternion.LookRotation(dir);
    }
}
