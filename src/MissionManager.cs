/*
 * Keeps one saved mission for each game mode, CarVsCops and the mode whose keys end in _2, with
 * all state held in PlayerPrefs. CreateMission picks the next mission from the mission number,
 * raises its stored target and saves the text, target and code. UpdateMission adds reported
 * progress of a matching kind and calls ChallengeCompleted once the target is reached. That call
 * advances the mission number and sets a completed flag. The next OnMissionShowing turns that flag
 * into a bar-fill and coin animation, then one second later a new mission and a coin event.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class MissionManager : SingletonBehaviour<MissionManager>
{
    /// <summary>
    /// Progress kinds reported by gameplay. Values 0–4 are the CarVsCops codes for cumulative
    /// missions, and codes 5–9 are the one-run versions in the same order, so a kind matches code k
    /// or k+5.
    /// </summary>
    public enum MissionType
    {
        DestroyOneCop,
        SurviveOneSecond,
        GetOneCoin,
        GetOneScore,
        ActivateOneCombo

    }
    public Image missionBar;//mission progress bar
    /// <summary>
    /// Last fill value tweened to in each mode (_1 CarVsCops, _2 the other mode), so the next
    /// showing animates from there instead of from zero; CreateMission resets both to 0.
    /// </summary>
    float barProgress_1;
    float barProgress_2;//recorded fillAmount

    [Header("mission Area---")]
    public Image missionBgImage;
    public Text missionContent;
    /// <summary>
    /// Chinese text of the mission being built in CreateMission, held until it is saved next to the
    /// English text taken from missionContent.
    /// </summary>
    string cnMissionStr;
    public Text missionNumText;

    [Header("mission completed pop up --- ")]

    public Image missionCompletedPopUp;
    public static MissionType missionType;

    /// <summary>
    /// The running fill tween; it is killed before each new fill or reset so two tweens never drive
    /// fillAmount at the same time.
    /// </summary>
    Tweener twBar;

    public Transform coinDestination;
    public Transform[] effectCoins;

    /// <summary>
    /// Start positions of effectCoins captured in Awake; ShowFinishMissionCoinEffect moves each
    /// coin back here before every flight.
    /// </summary>
    Vector3[] initPositions;

    public override void Awake()
    {
        base.Awake();
        // A MissionNumber of 0, the default when the key is absent, marks a first launch, when
        // neither mode has a mission yet.
        int missionNumber = PlayerPrefs.GetInt("MissionNumber", 0);
        if (missionNumber == 0)//new player
        {
            // CreateMission branches on DataController.gameMode, so the mode is switched in order
            // to build one mission for each mode; LoopDrive is built first, and the mode is left
            // at CarVsCops afterwards.
            DataController.gameMode = DataController.GameMode.LoopDrive;
            CreateMission();
            // The numbers are written only after creation; CreateMission reads them with a default
            // of 1, so each first mission is built from config index 0.
            PlayerPrefs.SetInt("MissionNumber_2", 1);

            DataController.gameMode = DataController.GameMode.CarVsCops;
            CreateMission();
            // With MissionNumber at 1 this block does not run again on later launches.
            PlayerPrefs.SetInt("MissionNumber", 1);
        }

        // Positions are read once here, so the coins must sit at their start points when this
        // Awake runs.
        initPositions = new Vector3[effectCoins.Length + 1];
        for (int i = 0; i < effectCoins.Length; i++)
        {
            initPositions[i] = effectCoins[i].position;
        }

    }


    /// <summary>
    /// Refreshes the mission panel for the active mode. A completed mission plays its finish
    /// animation and schedules its replacement. Otherwise the bar tweens to the saved progress,
    /// except for one-run missions, whose progress is cleared on each showing.
    /// </summary>
    public void OnMissionShowing()
    {
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            // Set by ChallengeCompleted and cleared again when the delayed
            // MissionCompleteCreateNewMission calls CreateMission.
            var missionStateCompleted = PlayerPrefs.GetInt("MissionStateCompleted", 0) == 1;
            if (missionStateCompleted)
            {
                // Shows the finished mission's text first; the replacement appears when the
                // delayed call runs.
                ShowMission();
                // The one-second delay lets the full bar and the flashes show before the completed
                // mission is replaced, once: a call still due from an earlier opening is dropped.
                CancelInvoke("MissionCompleteCreateNewMission");
                Invoke("MissionCompleteCreateNewMission", 1);
                twBar.Kill();
                twBar = missionBar.DOFillAmount(1, 0.5f);
                ShowFinishMissionCoinEffect();
                // Three red-white flashes of 0.6 s each (1.8 s in all) run while the bar fills,
                // then the bar drains to 0 for the next mission; this sequence is not stored in
                // twBar.
                DOTween.Sequence().Append(missionBgImage.DOColor(Color.red, 0.3f)).Append(missionBgImage.DOColor(Color.white, 0.3f)).SetLoops(3, LoopType.Restart)
                    .OnComplete(() => { missionBar.DOFillAmount(0, 0.5f); });
            }
            else
            {
                // Stored mission code: 0–4 for cumulative missions, 5–9 for their one-run
                // variants.
                var currentTypeIndex = PlayerPrefs.GetInt("challenge?tag=type");
                // One-run progress counts within a single run, so it is zeroed every time the
                // panel shows and the bar starts empty.
                if (currentTypeIndex >= 5)//its a hard mode
                {
                    PlayerPrefs.SetInt("challenge?tag=current", 0);
                    twBar.Kill();
                    missionBar.fillAmount = 0;
                    Debug.Log("FillAmount: " + missionBar.fillAmount + " currentType: " + currentTypeIndex);
                }
                else
                {
                    // The cast makes this a float division: current 6 of max 12 gives 0.5, where
                    // integer division would give 0.
                    float fillProgress = (float)PlayerPrefs.GetInt("challenge?tag=current") / PlayerPrefs.GetInt("challenge?tag=max");
                    twBar.Kill();
                    // Snaps to the last recorded fill before tweening, so the bar grows from the
                    // previous value, e.g. from 0.25 to 0.5.
                    missionBar.fillAmount = barProgress_1;
                    twBar = missionBar.DOFillAmount(fillProgress, 0.5f);
                    barProgress_1 = fillProgress;
                    Debug.Log("FillAmount: " + missionBar.fillAmount + " currentType: " + currentTypeIndex);
                }


                ShowMission();

            }

        }
        else
        {
            // Same flow as the CarVsCops branch, reading the _2 keys of the other mode.
            var missionStateCompleted = PlayerPrefs.GetInt("MissionStateCompleted_2", 0) == 1;
            if (missionStateCompleted)
            {
                ShowMission();
                CancelInvoke("MissionCompleteCreateNewMission");
                Invoke("MissionCompleteCreateNewMission", 1);
                twBar.Kill();
                twBar = missionBar.DOFillAmount(1, 0.5f);
                ShowFinishMissionCoinEffect();
                DOTween.Sequence().Append(missionBgImage.DOColor(Color.red, 0.3f)).Append(missionBgImage.DOColor(Color.white, 0.3f)).SetLoops(3, LoopType.Restart)
                    .OnComplete(() => { missionBar.DOFillAmount(0, 0.5f); });
            }
            else
            {
                var currentTypeIndex = PlayerPrefs.GetInt("challenge?tag2=type");
                // Only three mission kinds exist in this mode, so codes 3–5 are the one-run
                // variants.
                if (currentTypeIndex >= 3)//its a hard mode
                {
                    PlayerPrefs.SetInt("challenge?tag2=current", 0);
                    twBar.Kill();
                    missionBar.fillAmount = 0;
                }
                else
                {
                    float fillProgress = (float)PlayerPrefs.GetInt("challenge?tag2=current") / PlayerPrefs.GetInt("challenge?tag2=max");
                    twBar.Kill();
                    missionBar.fillAmount = barProgress_2;
                    twBar = missionBar.DOFillAmount(fillProgress, 0.5f);
                    barProgress_2 = fillProgress;

                }

                ShowMission();
            }

        }

    }

    /// <summary>
    /// Runs through Invoke one second after a completed mission is shown. It builds the next
    /// mission, which clears the completed flag, displays it and passes 30 to GameMessager's coin
    /// event.
    /// </summary>
    void MissionCompleteCreateNewMission()
    {
        CreateMission();
        ShowMission();
        SingletonBehaviour<GameMessager>.Instance.GameToUI_GetCoinEvent(30);
    }

    /// <summary>
    /// Puts every effect coin back at its recorded start and moves it to coinDestination over one
    /// second. Only the first coin's tween hides the coins afterwards; all tweens start together
    /// with the same duration, so they end together.
    /// </summary>
    public void ShowFinishMissionCoinEffect()
    {
        for (int i = 0; i < effectCoins.Length; i++)
        {
            effectCoins[i].gameObject.SetActive(true);
            effectCoins[i].position = initPositions[i];
            if (i == 0)
            {
                // The false argument leaves snapping off, so positions are not rounded to whole
                // units during the move.
                effectCoins[i].DOMove(coinDestination.position, 1, false).OnComplete(() =>
                {
                    for (int j = 0; j < effectCoins.Length; j++)
                    {
                        effectCoins[j].gameObject.SetActive(false);
                    }
                });
            }
            else
            {
                effectCoins[i].gameObject.SetActive(true);
                effectCoins[i].DOMove(coinDestination.position, 1, false);
            }

        }
    }
    /// <summary>
    /// 整体mission完成，pop up something
    /// </summary>
    public void ChallengeCompleted()
    {

        // Closes the active mode's mission. It zeroes progress, advances the mission number and
        // sets the completed flag that OnMissionShowing acts on later. The next mission is not
        // created here.
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            PlayerPrefs.SetInt("challenge?tag=current", 0);
            // Default 1 matches the other readers. After mission 3 is completed the stored number
            // becomes 4, and the log reports 3.
            int currentMissionNumber = PlayerPrefs.GetInt("MissionNumber", 1) + 1;
            PlayerPrefs.SetInt("MissionNumber", currentMissionNumber);
            PlayerPrefs.SetInt("MissionStateCompleted", 1);
            // I_am_noob stays 0 until five missions are completed in this mode; while it is 0,
            // CreateMission offers only the cumulative missions.
            bool stillNoob = PlayerPrefs.GetInt("I_am_noob", 0) == 0;

            if (stillNoob)
            {
                int noobNum = PlayerPrefs.GetInt("NoobCompleteChallengeTimes", 0) + 1;
                PlayerPrefs.SetInt("NoobCompleteChallengeTimes", noobNum);
                // On the fifth completion the flag becomes 1, and the count is no longer raised
                // because stillNoob is then false.
                if (noobNum >= 5)
                {
                    PlayerPrefs.SetInt("I_am_noob", 1);
                }

            }
            Debug.Log("current mission number is: " + (currentMissionNumber - 1) + " ;  then pop up somethig");
            // The popup is made visible only in game, but the flash and its hide callback run
            // either way.
            if (DataController.topPanel == DataController.TopPanel.InGame)
            {
                missionCompletedPopUp.gameObject.SetActive(true);
            }
            AudioController.Instance.PlayEffectClip(AudioController.EffectType.MissionCompleted);

            // Two red-white flashes of 0.5 s each, so the popup hides about one second after
            // completion.
            DOTween.Sequence().Append(missionCompletedPopUp.DOColor(Color.red, 0.25f)).Append(missionCompletedPopUp.DOColor(Color.white, 0.25f))
                .SetLoops(2, LoopType.Restart).OnComplete(() => { missionCompletedPopUp.gameObject.SetActive(false); });
        }
        else
        {
            // Same steps as the CarVsCops branch, using the _2 keys.
            PlayerPrefs.SetInt("challenge?tag2=current", 0);
            int currentMissionNumber = PlayerPrefs.GetInt("MissionNumber_2", 1) + 1;
            PlayerPrefs.SetInt("MissionNumber_2", currentMissionNumber);
            PlayerPrefs.SetInt("MissionStateCompleted_2", 1);
            bool stillNoob = PlayerPrefs.GetInt("I_am_noob_2", 0) == 0;

            if (stillNoob)
            {
                int noobNum = PlayerPrefs.GetInt("NoobCompleteChallengeTimes_2", 0) + 1;
                PlayerPrefs.SetInt("NoobCompleteChallengeTimes_2", noobNum);
                if (noobNum >= 5)
                {
                    PlayerPrefs.SetInt("I_am_noob_2", 1);
                }

            }
            Debug.Log("current mission number is: " + (currentMissionNumber - 1) + " ;  then pop up somethig");
            if (DataController.topPanel == DataController.TopPanel.InGame)
            {
                missionCompletedPopUp.gameObject.SetActive(true);
            }
            AudioController.Instance.PlayEffectClip(AudioController.EffectType.MissionCompleted);

            DOTween.Sequence().Append(missionCompletedPopUp.DOColor(Color.red, 0.25f)).Append(missionCompletedPopUp.DOColor(Color.white, 0.25f))
                .SetLoops(2, LoopType.Restart).OnComplete(() => {missionCompletedPopUp.gameObject.SetActive(false); });
        }

    }



    /// <summary>
    /// 显示当前的mission
    /// </summary>
    void ShowMission()
    {

        // Reads only saved values: the text CreateMission stored for the chosen language and the
        // mode's MissionNumber, which is 1 if absent.
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            missionContent.text = !LanguageManager.isChineseVersion ? PlayerPrefs.GetString("challenge?tag=mission") : PlayerPrefs.GetString("challenge?tag=missionChinese");
            int currentMissionNumber = PlayerPrefs.GetInt("MissionNumber", 1);
            if (LanguageManager.isChineseVersion)
            {
                missionNumText.text = "任务 " + currentMissionNumber;
            }
            else
            {
                missionNumText.text = "MISSION " + currentMissionNumber;
            }
        }
        else
        {
            missionContent.text = !LanguageManager.isChineseVersion ? PlayerPrefs.GetString("challenge?tag2=mission") : PlayerPrefs.GetString("challenge?tag2=missionChinese");
            int currentMissionNumber = PlayerPrefs.GetInt("MissionNumber_2", 1);
            if (LanguageManager.isChineseVersion)
            {
                missionNumText.text = "任务 " + currentMissionNumber;
            }
            else
            {
                missionNumText.text = "MISSION " + currentMissionNumber;
            }
        }


    }


    /// <summary>
    /// 随机生成一个mission，切换Mission之后调用
    /// </summary>
    public void CreateMission()
    {
        // Builds the next mission for the active mode. It clears the completed flag and the bar
        // and picks a code from the mission number. Then it raises that code's stored target by a
        // random step and saves the target, the English and Chinese text and the code under the
        // challenge keys.
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            PlayerPrefs.SetInt("MissionStateCompleted", 0);
            twBar.Kill();
            missionBar.fillAmount = 0;
            barProgress_1 = 0;
            // True while I_am_noob is still 0; only codes 0–4 are used then.
            bool itIsNoob = PlayerPrefs.GetInt("I_am_noob", 0) == 0;

            int configIndex = PlayerPrefs.GetInt("MissionNumber", 1) - 1;//this num minus 1 is because we want from the 0th mission to started
            // Cycles through the five kinds in order: MissionNumber 7 gives index 6 and code 1, a
            // survive mission.
            int missionCode = configIndex % 5;//there are 5 missions
            if (itIsNoob)//noob
            {

            }
            else//hard 50%
            {
                // After the noob phase each mission has an even chance of becoming its one-run
                // variant, e.g. code 1 becoming 6.
                missionCode = UnityEngine.Random.value < 0.5f ? missionCode : missionCode + 5;

            }

            // Stays 0 if the default case is taken.
            int randomTotalNum = 0;
            switch (missionCode)
            {
                case 0:
                    // Each case adds a random step to that code's last target and saves the sum,
                    // so targets keep rising across missions. Random.Range with ints excludes its
                    // upper bound: the first time, 9 plus 1–3 gives 10–12.
                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_0_num2", 9) + UnityEngine.Random.Range(1, 4);

                    PlayerPrefs.SetInt("Mode_1_Mission_0_num2", randomTotalNum);
                    missionContent.text = "DESTROY " + randomTotalNum + " COPS IN TOTAL";
                    cnMissionStr = "总共消灭 " + randomTotalNum + " 辆警车";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.DestroyOneCop);
                    break;
                case 1:
                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_1_num2", 100) + UnityEngine.Random.Range(10, 16);
                    PlayerPrefs.SetInt("Mode_1_Mission_1_num2", randomTotalNum);
                    missionContent.text = "SURVIVE FOR " + randomTotalNum + " SECS IN TOTAL";
                    cnMissionStr = "总共存活 " + randomTotalNum + " 秒";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.SurviveOneSecond);
                    break;
                case 2:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_2_num2", 9) + UnityEngine.Random.Range(1, 4);
                    PlayerPrefs.SetInt("Mode_1_Mission_2_num2", randomTotalNum);
                    missionContent.text = "GET " + randomTotalNum + " COINS IN TOTAL";
                    cnMissionStr = "总共得到 " + randomTotalNum + " 枚金币";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.GetOneCoin);
                    break;
                case 3:

                    // Range(1, 3) yields 1 or 2, so score steps are 50 or 100 and the first target
                    // is 550 or 600.
                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_3_num2", 500) + UnityEngine.Random.Range(1, 3) * 50;
                    PlayerPrefs.SetInt("Mode_1_Mission_3_num2", randomTotalNum);
                    missionContent.text = "SCORE " + randomTotalNum + " IN TOTAL";
                    cnMissionStr = "总共获得 " + randomTotalNum + " 分";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.GetOneScore);
                    break;
                case 4:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_4_num2", 4) + UnityEngine.Random.Range(1, 3);
                    PlayerPrefs.SetInt("Mode_1_Mission_4_num2", randomTotalNum);
                    missionContent.text = "ACTIVATE " + randomTotalNum + " COMBOS IN TOTAL";
                    cnMissionStr = "总共激活 " + randomTotalNum + " 次Combo";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.ActivateOneCombo);
                    break;
                case 5:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_5_num2", 4) + UnityEngine.Random.Range(1, 3);
                    PlayerPrefs.SetInt("Mode_1_Mission_5_num2", randomTotalNum);
                    // One-run targets start lower and grow from their own keys, apart from the
                    // cumulative ones.
                    missionContent.text = "DESTROY " + randomTotalNum + " COPS IN ONE RUN";
                    cnMissionStr = "单局消灭 " + randomTotalNum + " 辆警车";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.DestroyOneCop);
                    break;
                case 6:
                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_6_num2", 50) + UnityEngine.Random.Range(5, 11);
                    PlayerPrefs.SetInt("Mode_1_Mission_6_num2", randomTotalNum);
                    missionContent.text = "SURVIVE FOR " + randomTotalNum + " SECS IN ONE RUN";
                    cnMissionStr = "单局存活 " + randomTotalNum + " 秒";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.SurviveOneSecond);
                    break;
                case 7:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_7_num2", 7) + UnityEngine.Random.Range(1, 3);
                    PlayerPrefs.SetInt("Mode_1_Mission_7_num2", randomTotalNum);
                    missionContent.text = "GET " + randomTotalNum + " COINS IN ONE RUN";
                    cnMissionStr = "单局得到 " + randomTotalNum + " 枚金币";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.GetOneCoin);
                    break;
                case 8:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_8_num2", 200) + UnityEngine.Random.Range(1, 3) * 50;
                    PlayerPrefs.SetInt("Mode_1_Mission_8_num2", randomTotalNum);
                    missionContent.text = "SCORE " + randomTotalNum + " IN ONE RUN";
                    cnMissionStr = "单局获得 " + randomTotalNum + " 分";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.GetOneScore);
                    break;
                case 9:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_1_Mission_9_num2", 1) + UnityEngine.Random.Range(1, 3);
                    PlayerPrefs.SetInt("Mode_1_Mission_9_num2", randomTotalNum);
                    missionContent.text = "ACTIVATE " + randomTotalNum + " COMBOS IN ONE RUN";
                    cnMissionStr = "单局激活 " + randomTotalNum + " 次Combo";
                    PlayerPrefs.SetInt("challenge?tag=type", (int)MissionType.ActivateOneCombo);
                    break;
                default:
                    break;

            }
            // Progress in challenge?tag=current is left as is; ChallengeCompleted zeroes it before
            // a mission is replaced.
            PlayerPrefs.SetInt("challenge?tag=max", randomTotalNum);
            PlayerPrefs.SetString("challenge?tag=mission", missionContent.text);
            PlayerPrefs.SetString("challenge?tag=missionChinese", cnMissionStr);
            // The stored type ends up as missionCode (0–9), not the MissionType value written in
            // the case. UpdateMission and OnMissionShowing tell cumulative from one-run missions
            // by this code.
            PlayerPrefs.SetInt("challenge?tag=type", missionCode);
        }
        else
        {
            // Mirror of the CarVsCops branch with three kinds and the _2 keys.
            PlayerPrefs.SetInt("MissionStateCompleted_2", 0);
            twBar.Kill();
            missionBar.fillAmount = 0;
            barProgress_2 = 0;
            bool itIsNoob = PlayerPrefs.GetInt("I_am_noob_2", 0) == 0;

            int configIndex = PlayerPrefs.GetInt("MissionNumber_2", 1) - 1;//this num minus 1 is because we want from the 0th mission to started
            // MissionNumber_2 of 5 gives index 4 and code 1, a coin mission; after the noob phase
            // it may become 4.
            int missionCode = configIndex % 3;//there are 3 missions
            if (itIsNoob)//noob
            {

            }
            else//hard 50%
            {
                missionCode = UnityEngine.Random.value < 0.5f ? missionCode : missionCode + 3;

            }

            int randomTotalNum = 0;
            switch (missionCode)
            {

                case 0:

                    // The first time this gives 100 plus 5, 10 or 15 seconds.
                    randomTotalNum = PlayerPrefs.GetInt("Mode_2_Mission_0_num2", 100) + UnityEngine.Random.Range(1, 4) * 5;
                    PlayerPrefs.SetInt("Mode_2_Mission_0_num2", randomTotalNum);
                    missionContent.text = "SURVIVE FOR " + randomTotalNum + " SECS IN TOTAL";
                    cnMissionStr = "总共存活 " + randomTotalNum + " 秒";
                    PlayerPrefs.SetInt("challenge?tag2=type", 0);
                    break;
                case 1:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_2_Mission_1_num2", 10) + UnityEngine.Random.Range(1, 4);
                    PlayerPrefs.SetInt("Mode_2_Mission_1_num2", randomTotalNum);
                    missionContent.text = "GET " + randomTotalNum + " COINS IN TOTAL";
                    cnMissionStr = "总共得到 " + randomTotalNum + " 枚金币";
                    PlayerPrefs.SetInt("challenge?tag2=type", 1);
                    break;
                case 2:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_2_Mission_2_num2", 250) + UnityEngine.Random.Range(1, 4) * 50;
                    PlayerPrefs.SetInt("Mode_2_Mission_2_num2", randomTotalNum);
                    missionContent.text = "SCORE " + randomTotalNum + " IN TOTAL";
                    cnMissionStr = "总共获得 " + randomTotalNum + " 分";
                    PlayerPrefs.SetInt("challenge?tag2=type", 2);
                    break;
                case 3:
                    randomTotalNum = PlayerPrefs.GetInt("Mode_2_Mission_3_num2", 50) + UnityEngine.Random.Range(1, 3) * 5;
                    PlayerPrefs.SetInt("Mode_2_Mission_3_num2", randomTotalNum);
                    missionContent.text = "SURVIVE FOR " + randomTotalNum + " SECS IN ONE RUN";
                    cnMissionStr = "单局存活 " + randomTotalNum + " 秒";
                    PlayerPrefs.SetInt("challenge?tag2=type", 0);
                    break;
                case 4:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_2_Mission_4_num2", 5) + UnityEngine.Random.Range(1, 3);
                    PlayerPrefs.SetInt("Mode_2_Mission_4_num2", randomTotalNum);
                    missionContent.text = "GET " + randomTotalNum + " COINS IN ONE RUN";
                    cnMissionStr = "单局得到 " + randomTotalNum + " 枚金币";
                    PlayerPrefs.SetInt("challenge?tag2=type", 1);
                    break;
                case 5:

                    randomTotalNum = PlayerPrefs.GetInt("Mode_2_Mission_5_num2", 100) + UnityEngine.Random.Range(1, 3) * 50;
                    PlayerPrefs.SetInt("Mode_2_Mission_5_num2", randomTotalNum);
                    missionContent.text = "SCORE " + randomTotalNum + " IN ONE RUN";
                    cnMissionStr = "单局获得 " + randomTotalNum + " 分";
                    PlayerPrefs.SetInt("challenge?tag2=type", 2);
                    break;

                default:
                    break;

            }
            PlayerPrefs.SetInt("challenge?tag2=max", randomTotalNum);
            PlayerPrefs.SetString("challenge?tag2=mission", missionContent.text);
            PlayerPrefs.SetString("challenge?tag2=missionChinese", cnMissionStr);
            // The final code 0–5 replaces the 0–2 kind written in the case; UpdateMission matches
            // kind k against k and k+3.
            PlayerPrefs.SetInt("challenge?tag2=type", missionCode);
        }


    }


    /// <summary>
    /// Adds addedNum only if the active mission's code is the given kind or its one-run variant and
    /// the mission is not yet completed. Reaching the saved max completes the mission.
    /// </summary>
    public void UpdateMission(MissionType mType, int addedNum)//输入当前关卡task的类型
    {
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            bool missionMatches = false;
            var currentTypeIndex = PlayerPrefs.GetInt("challenge?tag=type");
            switch (mType)
            {
                case MissionType.DestroyOneCop:
                    if (currentTypeIndex == 0 || currentTypeIndex == 5)
                        missionMatches = true;
                    break;
                case MissionType.SurviveOneSecond:
                    if (currentTypeIndex == 1 || currentTypeIndex == 6)
                        missionMatches = true;
                    break;
                case MissionType.GetOneCoin:
                    if (currentTypeIndex == 2 || currentTypeIndex == 7)
                        missionMatches = true;
                    break;
                case MissionType.GetOneScore:
                    if (currentTypeIndex == 3 || currentTypeIndex == 8)
                        missionMatches = true;
                    break;
                case MissionType.ActivateOneCombo:
                    if (currentTypeIndex == 4 || currentTypeIndex == 9)
                        missionMatches = true;
                    break;
                default:
                    Debug.LogWarning("no this type: " + mType);
                    break;
            }
            // Progress of other kinds is ignored.
            if (!missionMatches) return;

            var missionStateCompleted = PlayerPrefs.GetInt("MissionStateCompleted", 0) == 1;
            // Once a mission is completed, further progress is dropped until CreateMission clears
            // the flag.
            if (missionStateCompleted) return;
            int missionMax = PlayerPrefs.GetInt("challenge?tag=max");
            int missionNow = PlayerPrefs.GetInt("challenge?tag=current");
            missionNow += addedNum;
            PlayerPrefs.SetInt("challenge?tag=current", missionNow);
            // Example: max 12 and current 10 with addedNum 3 gives 13, which completes the
            // mission; the surplus is lost because ChallengeCompleted resets current to 0.
            if (missionNow >= missionMax)
            {
                ChallengeCompleted();
            }
        }
        else if (DataController.gameMode == DataController.GameMode.LoopDrive)
        {
            // Modes other than CarVsCops and LoopDrive are not updated.
            bool missionMatches = false;
            var currentTypeIndex = PlayerPrefs.GetInt("challenge?tag2=type");
            switch (mType)
            {
                case MissionType.SurviveOneSecond:
                    if (currentTypeIndex == 0 || currentTypeIndex == 3)
                        missionMatches = true;
                    break;
                case MissionType.GetOneCoin:
                    if (currentTypeIndex == 1 || currentTypeIndex == 4)
                        missionMatches = true;
                    break;
                case MissionType.GetOneScore:
                    if (currentTypeIndex == 2 || currentTypeIndex == 5)
                        missionMatches = true;
                    break;
                // DestroyOneCop and ActivateOneCombo have no mission in this mode and end up here
                // with a warning.
                default:
                    Debug.LogWarning("no this type: " + mType);
                    break;
            }
            if (!missionMatches) return;

            var missionStateCompleted = PlayerPrefs.GetInt("MissionStateCompleted_2", 0) == 1;
            if (missionStateCompleted) return;
            int missionMax = PlayerPrefs.GetInt("challenge?tag2=max");
            int missionNow = PlayerPrefs.GetInt("challenge?tag2=current");
            missionNow += addedNum;
            PlayerPrefs.SetInt("challenge?tag2=current", missionNow);
            if (missionNow >= missionMax)
            {
                ChallengeCompleted();
            }
        }

    }

    /// <summary>
    /// Completes the current mission and replaces it at once. CreateMission clears the completed
    /// flag, so the next OnMissionShowing finds no completed mission, and the delayed replacement
    /// with its coin event does not run.
    /// </summary>
    public void SkipMission()
    {
        ChallengeCompleted();
        CreateMission();
        ShowMission();
    }
}
