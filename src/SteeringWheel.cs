/*
 * Turns touch or mouse input on the in-game panel into steering, in a form that depends on the
 * operate and game modes. One-hand CarVsCops uses a floating joystick that writes joyStickDir.
 * One-hand LoopDrive drags a wheel graphic around a screen centre and eases it back on release.
 * Two-hand mode steers by which half of the screen is held. The wheel and two-hand paths store an
 * angle in zAngle, which GetSteeringWheelRotateAngle returns only while the button is held and the
 * loop-mode wall flag is off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 方向盘类，控制方盘的转动
/// </summary>
public class SteeringWheel : SingletonBehaviour<SteeringWheel>
{
    [Header("steering wheel ----")]
    ///转动中心点的位置
    private Vector2 wheelCenterPos;
    public RectTransform wheelBgRect;
    public Transform steeringWheelTransform;
    /// 方向盘返回的时候的lerp值
    public float wheelReturnLerpSpeed;
    public GameObject steeringWheelTut;
    /// 两只手模式转动方向盘的速度
    public float twoHandModeRotateSpeed;
    private Vector2 lastVector; //上次的vector
    private Vector2 currentVector; //当前vector
    /// <summary>
    /// For the wheel, this is the signed degrees turned this frame. For two-hand mode, it is a
    /// fixed ±twoHandModeRotateSpeed that is not cleared on release.
    /// </summary>
    private float zAngle;

    public RectTransform joyStickBase;  // 中心摇杆
    public RectTransform centerStick;  //中心摇杆中心球
    public float joyStickRadius = 100;  //中心摇杆半径
    public float minStickRadius = 2; //最小半径
    [HideInInspector]
    public Vector3 joyStickDir;  //实时方向

    private bool stickInUse; //摇杆启用

    /// <summary>
    /// 当前在游戏中界面中
    /// </summary>
    public void OnGamePnlShowing()
    {
        // The wheel is shown only in one-hand loop mode; two-hand and CarVsCops hide it with zero
        // alpha.
        if (DataController.operateMode != DataController.OperateMode.OneHand)
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
        else if (DataController.operateMode == DataController.OperateMode.OneHand && DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 1;
        }
        ///关闭摇杆
        joyStickBase.gameObject.SetActive(false);
        centerStick.gameObject.SetActive(false);
        // Starting pointing up gives the minimum-radius step a direction if the first drag begins
        // exactly on the base.
        joyStickDir = Vector2.up;
        stickInUse = false;
    }

    /// <summary>
    /// 重置转动
    /// </summary>
    public void Reset()
    {
        steeringWheelTransform.eulerAngles = Vector3.zero;
        zAngle = 0;
        ///关闭摇杆
        joyStickBase.gameObject.SetActive(false);
        centerStick.gameObject.SetActive(false);
        joyStickDir = Vector2.up;
        stickInUse = false;
    }

    private void Start()
    {
        // x is the middle of the screen. y scales the wheel's centre height from a 1334-unit
        // reference height to pixels. For example, a height of 400 with anchored y 100 gives 300 /
        // 1334 of Screen.height.
        wheelCenterPos = Screen.width * 0.5f * Vector2.right + (wheelBgRect.rect.height * 0.5f + wheelBgRect.anchoredPosition.y) / 1334f * Screen.height * Vector2.up;
    }

    private void Update()
    {
        if (DataController.topPanel != DataController.TopPanel.InGame)
        {
            return;
        }
        if (DataController.operateMode == DataController.OperateMode.OneHand && DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            RotateJoyStick();
        }
        else if (DataController.operateMode == DataController.OperateMode.OneHand && DataController.gameMode == DataController.GameMode.LoopDrive)
        {
            RotateSteeringWheel();
            SteeringWheelAutoGoBack();
        }

        // This check is separate from the one-hand branches, so two-hand steering runs in every
        // game mode.
        if (DataController.operateMode == DataController.OperateMode.TwoHand)
        {
            TwoHandModeRotate();
        }
    }

    /// <summary>
    /// 两只手模式的转动方式：左边点、点右边
    /// </summary>
    public void TwoHandModeRotate()
    {
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        // Holding the left half steers with a positive angle and the right half with a negative
        // one.
        if (Input.mousePosition.x < Screen.width * 0.5f)
        {
            zAngle = twoHandModeRotateSpeed;
        }
        else
        {
            zAngle = -twoHandModeRotateSpeed;
        }
    }

    /// <summary>
    /// 转动方向盘，转动汽车
    /// </summary>
    public void RotateSteeringWheel()
    {
        if (DataController.operateMode != DataController.OperateMode.OneHand)
        {
            return;
        }
        if (!Input.GetMouseButton(0))
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (steeringWheelTut.activeSelf)
            {
                steeringWheelTut.SetActive(false);
            }
            // Only the start vector is taken on the press frame, so the wheel turns from the next
            // frame on.
            lastVector = (Vector2)Input.mousePosition - wheelCenterPos;
        }
        else
        {
            currentVector = (Vector2)Input.mousePosition - wheelCenterPos;
            // The Vector2 values become Vector3 with z = 0, so the cross product lies on z and its
            // sign gives the turn direction. From (100, 0) to (0, 100), the angle is 90 and z is
            // 10000, so the wheel turns +90.
            Vector3 dir = Vector3.Cross(lastVector, currentVector);
            zAngle = Vector2.Angle(lastVector, currentVector);
            if (dir.z < 0)
            {
                zAngle = -zAngle;
            }
            steeringWheelTransform.Rotate(0, 0, zAngle);
            lastVector = currentVector;
        }
    }

    /// <summary>
    /// 方向盘自动回归
    /// </summary>
    public void SteeringWheelAutoGoBack()
    {
        if (DataController.operateMode != DataController.OperateMode.OneHand)
        {
            return;
        }
        if (!Input.GetMouseButton(0))
        {
            // Euler z reads from 0 to 360, so angles from 180 up ease toward 360 and lower ones
            // toward 0, each taking the shorter way back. For example, 350 moves toward 360.
            steeringWheelTransform.eulerAngles = steeringWheelTransform.eulerAngles.z >= 180 ? Vector3.Lerp(steeringWheelTransform.eulerAngles, Vector3.forward * 360, wheelReturnLerpSpeed * Time.deltaTime) : Vector3.Lerp(steeringWheelTransform.eulerAngles, Vector3.zero, wheelReturnLerpSpeed * Time.deltaTime);
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Rewrites z as (z + 360) % 360, keeping the stored angle from 0 to 360 after release.
            steeringWheelTransform.eulerAngles = steeringWheelTransform.eulerAngles + (-steeringWheelTransform.eulerAngles.z + (steeringWheelTransform.eulerAngles.z + 360) % 360) * Vector3.forward;
        }
    }

    /// <summary>
    /// 转动自由摇杆，转动汽车
    /// </summary>
    public void RotateJoyStick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The base and the knob appear wherever the press lands, so the joystick floats
            // instead of having a fixed place.
            joyStickBase.transform.position = Input.mousePosition;
            centerStick.transform.position = Input.mousePosition;
            joyStickBase.gameObject.SetActive(true);
            centerStick.gameObject.SetActive(true);
            stickInUse = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            joyStickBase.gameObject.SetActive(false);
            centerStick.gameObject.SetActive(false);
            stickInUse = false;
        }
        else if (Input.GetMouseButton(0) && stickInUse)
        {
            centerStick.transform.position = Input.mousePosition;
            float stickDistance = Vector2.Distance(centerStick.anchoredPosition, joyStickBase.anchoredPosition);
            Vector2 cenVector = centerStick.anchoredPosition - joyStickBase.anchoredPosition;
            if (stickDistance > joyStickRadius)
            {
                //最大范围设置
                cenVector = cenVector.normalized * joyStickRadius;
                // A knob dragged past the radius is pulled back onto the edge in the same
                // direction.
                centerStick.anchoredPosition = (joyStickBase.anchoredPosition + cenVector);
            }
            else if (stickDistance < minStickRadius)
            {
                // 由半径求坐标（转正负由当前距离的坐标值）
                // A knob still on the base keeps the last direction.
                cenVector = stickDistance > 0 ? cenVector : (Vector2)joyStickDir.normalized * minStickRadius;
                // Pushes the knob out to the minimum circle, keeping y and the sign of x: x =
                // ±√(r² - y²). With r = 2 and an offset of (0.5, 1), x becomes √3 ≈ 1.73. Since
                // |y| is at most r, the square root never receives a negative number.
                float xVal = minStickRadius * minStickRadius - cenVector.y * cenVector.y;
                float xDir = 0;
                if (cenVector.x <= 0)
                {
                    xDir = -Mathf.Sqrt(xVal);
                }
                else
                {
                    xDir = Mathf.Sqrt(xVal);
                }
                cenVector = new Vector2(xDir, cenVector.y);
                centerStick.anchoredPosition = (joyStickBase.anchoredPosition + cenVector);
            }
            joyStickDir = centerStick.anchoredPosition - joyStickBase.anchoredPosition;
        }
    }

    /// <summary>
    /// 获取伪方向盘的旋转角度
    /// </summary>
    /// <returns></returns>
    public float GetSteeringWheelRotateAngle()
    {
        // zAngle is returned only while the button is held, so a two-hand angle left over after
        // release does not keep steering.
        if (Input.GetMouseButton(0) && !SingletonBehaviour<DataController>.Instance.isLoopModeCollidingWall)
        {
            return zAngle;
        }
        return 0;
    }
}
