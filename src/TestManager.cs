/*
 * A debug panel and keyboard shortcuts for tuning play. Slider values reach the player and the
 * steering wheel only when the settings panel closes. Enemy and missile values are read through
 * GetEnemySpeed and GetEnemyTurn when asked for. While the settings panel is on top, Update
 * mirrors every slider into its label. The E, P and T keys trigger an explosion with game over, a
 * pause toggle and the mission coin effect.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测试使用的脚本
/// </summary>
public class TestManager : SingletonBehaviour<TestManager>
{
    [Header("noCollider toggle")]
    public Toggle noColliderToggle;

    [Header("fps toggle")]
    public Toggle fpsToggle;
    public FrameRateManager frameRateManager;

    [Header("joystick slider")]
    public Slider joyStickSlider;
    public Text joyStickText;

    [Header("two hand mode slider")]
    public Slider twoHandSlider;
    public Text twoHandText;

    [Header("black cover alpha")]
    public Slider coverAlphaSlider;
    public Text coverAlphaText;
    public Image blackCover;

    [Header("player speed --- ")]
    public Slider playerSpeedSlider;
    public Text playerSpeedText;

    [Header("enemy speed")]
    public Slider enemySpeedSlider;
    public Text enemySpeedText;

    [Header("enemy turn --- ")]
    public Slider enemyTurnSlider;
    public Text enemyTurnText;

    [Header("missile speed")]
    public Slider missileSpeedSlider;
    public Text missileSpeedText;

    [Header("missile turn --- ")]
    public Slider missileTurnSlider;
    public Text missileTurnText;

    public static event System.Action SetTestData;
    /// <summary>
    /// 1 means running and 0 means paused. P toggles between them together with Time.timeScale.
    /// </summary>
    private int pauseInt = 1;

    /// <summary>
    /// 设置面板关闭的时候
    /// </summary>
    public void OnSettingPnlClosing()
    {
        frameRateManager.enabled = fpsToggle.isOn;
        // The joystick slider sets the player's lerpForwardSpeed, not the joystick itself. The
        // player is looked up again on each assignment.
        SingletonBehaviour<PlayerManager>.Instance.GetPlayer().GetComponent<PlayerMove>().lerpForwardSpeed = joyStickSlider.value;
        SingletonBehaviour<SteeringWheel>.Instance.twoHandModeRotateSpeed = twoHandSlider.value;

        SingletonBehaviour<PlayerManager>.Instance.GetPlayer().GetComponent<PlayerMove>().chaseModeSpeed = playerSpeedSlider.value;

        // The cover's alpha comes from a CanvasGroup on the blackCover image, so one must be
        // attached to it.
        blackCover.GetComponent<CanvasGroup>().alpha = coverAlphaSlider.value;
    }

    /// <summary>
    /// 获取敌人的速度
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetEnemySpeed(string type)
    {
        // "Small" and "Big" read the enemy slider. Any other string, null included, reads the
        // missile slider.
        if (type == "Small" || type == "Big")
        {
            return enemySpeedSlider.value;
        }
        else
        {
            return missileSpeedSlider.value;
        }
    }

    /// <summary>
    /// 获取敌人的转速
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetEnemyTurn(string type)
    {
        // Uses the same split as GetEnemySpeed, with the turn sliders.
        if (type == "Small" || type == "Big")
        {
            return enemyTurnSlider.value;
        }
        else
        {
            return missileTurnSlider.value;
        }
    }

    public void TestGetCoinBtn()
    {
        // Sends a gain of 1000 coins through GameMessager.
        SingletonBehaviour<GameMessager>.Instance.GameToUI_GetCoinEvent(1000);
    }

    private void Update()
    {
        // The labels update only while the settings panel is on top, so they can fall out of date
        // elsewhere.
        if (DataController.topPanel == DataController.TopPanel.SettingPnl)
        {
            joyStickText.text = joyStickSlider.value.ToString();
            twoHandText.text = twoHandSlider.value.ToString();
            playerSpeedText.text = playerSpeedSlider.value.ToString();
            enemySpeedText.text = enemySpeedSlider.value.ToString();
            enemyTurnText.text = enemyTurnSlider.value.ToString();
            missileSpeedText.text = missileSpeedSlider.value.ToString();
            missileTurnText.text = missileTurnSlider.value.ToString();
            coverAlphaText.text = coverAlphaSlider.value.ToString();
        }

        // E acts on key release: the player explodes and game over is raised.
        if (Input.GetKeyUp(KeyCode.E))
        {
            SingletonBehaviour<PlayerManager>.Instance.GeneratePlayerExplosion();
            SingletonBehaviour<GameMessager>.Instance.GameToUI_GameOverEvent();
        }

        ///test
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (pauseInt == 1)
            {
                pauseInt = 0;
                // Update keeps running at a time scale of 0, so pressing P again can resume.
                Time.timeScale = 0;
            }
            else if (pauseInt == 0)
            {
                pauseInt = 1;
                Time.timeScale = 1;
            }
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            SingletonBehaviour<MissionManager>.Instance.ShowFinishMissionCoinEffect();
        }
    }
}
