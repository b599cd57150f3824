/*
 * Runs the player car's game state: health and damage visuals, timed score and mission ticks, and
 * a fever meter that fills while enemies are close. Enemies report their positions through
 * ContributeToNearbyEnemyNum during the frame. LateUpdate turns that count into the
 * thereIsEnemyNearby flag and zeroes it, and the next Update fills or drains the meter from the
 * flag, so the meter lags input by one frame. Obstacle triggers and outside callers go through
 * GetHurt, which ignores hits during an invulnerability window timed by ResetHurtState. At zero
 * health the car deactivates and either asks for a revive or ends the game. ResetPlayer restores
 * all of this each time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class PlayerCar : MonoBehaviour {

    [Header("Fever Effect---")]
    public Image feverArea;
    public Image feverCd;
    /// <summary>
    /// Meter units per second while an enemy is near; the meter drains at 70% of this otherwise.
    /// With 0.5 it fills from empty in 2 s and empties from full in about 2.9 s.
    /// </summary>
    public float feverFillSpeed;
    /// <summary>
    /// Kept in 0..1 by Update and copied into feverCd.fillAmount each in-game frame.
    /// </summary>
    float currentFeverFillAmount;
    bool isInFeverState;
    bool thereIsEnemyNearby;
    /// <summary>
    /// Count of ContributeToNearbyEnemyNum hits since the last LateUpdate, which reads it and sets
    /// it back to zero.
    /// </summary>
    int lastFrameNearbyEnemyNum;

    [Header("Damage Effect---")]
    public GameObject lightDamageEffect;
    public GameObject hardDamageEffect;
    /// <summary>
    /// Health steps the visuals: 2 shows the light damage effect, 1 swaps to the hard one, and 0
    /// kills the car.
    /// </summary>
    const int playerMaxHealth=3;
    [HideInInspector]
    public int currentHealth;

    const float timeScoreRate= 1f;
    float timeSinceLastTimeScore;
    const float timeSurviveRate = 1f;
    float timeSinceLastTimeSurvive;
    Material playerMat;
    /// <summary>
    /// True during the invulnerability window. GetHurt ignores hits while it is set, and Update
    /// pulses the emission.
    /// </summary>
    bool isInHurtState;

    [HideInInspector]
    public int currentCombo;

    [Header("trail mark --- ")]
    public TrailRenderer trailLeft;
    public TrailRenderer trailRight;

    [Header("enemy nearby distance")]
    public float nearbyDist = 1f;

    [Header("Hurt Flash---")]
    public float hurtFlashSpeed = 1f;
    /// <summary>
    /// Bounds of the emission pulse while hurt, before gamma conversion.
    /// </summary>
    public float emissionFloor = 0.3f;
    public float emissionCeil = 1f;

    [Header("Hurt state protection---")]
    public float hurtMaxDuration = 1f;

    private void OnEnable()
    {
        ResetPlayer();
    }

    public void ResetPlayer()
    {
        currentCombo = 0;
        SingletonBehaviour<UIManager>.Instance.HideCombo();
        isInHurtState = false;
        // Renderer.material gives this renderer its own material instance, so the emission changes
        // below do not touch other objects that share the asset.
        playerMat = GetComponent<Renderer>().material;
        // The emission keyword must be on for _EmissionColor to show. Setting the color to clear
        // removes any glow left from a hurt pulse.
        playerMat.EnableKeyword("_EMISSION");
        playerMat.SetColor("_EmissionColor", Color.clear);
        currentFeverFillAmount = 0;
        feverCd.fillAmount = currentFeverFillAmount;
        isInFeverState = false;
        thereIsEnemyNearby = false;
        if (feverArea.gameObject.activeSelf)
        {
            feverArea.gameObject.SetActive(false);
        }
        currentHealth = playerMaxHealth;
        SingletonBehaviour<UIManager>.Instance.ShowCurrentHealth(currentHealth);
        SingletonBehaviour<UIManager>.Instance.HideFeverScreenSplash();
        if (lightDamageEffect.activeSelf)
        {
            lightDamageEffect.SetActive(false);
        }
        if (hardDamageEffect.activeSelf)
        {
            hardDamageEffect.SetActive(false);
        }
    }

    public void ShowTrail()
    {
        // ActivateTrail is invoked by its name as a string after 0.4 s, so renaming that method
        // breaks this call.
        Invoke("ActivateTrail", 0.4f);
    }

    void ActivateTrail()
    {
        trailLeft.gameObject.SetActive(true);
        trailRight.gameObject.SetActive(true);
    }

    public void HideTrail()
    {
        trailLeft.gameObject.SetActive(false);
        trailRight.gameObject.SetActive(false);
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag=="Obstacle")
        {
            GetHurt();
        }
    }

    void Update()
    {
        // Scoring, fever and the hurt pulse advance only while the in-game panel is on top. Hurt
        // timing still runs, because ResetHurtState is a coroutine.
        if (DataController.topPanel==DataController.TopPanel.InGame)
        {
            timeSinceLastTimeScore += Time.deltaTime;
            timeSinceLastTimeSurvive += Time.deltaTime;
            // CarVsCops scores one point per second; other modes score every 0.2 s, five times as
            // fast.
            float rate = DataController.gameMode == DataController.GameMode.CarVsCops ? timeScoreRate : timeScoreRate/5;
            if (timeSinceLastTimeScore >= rate)
            {
                timeSinceLastTimeScore = 0;
                SingletonBehaviour<GameMessager>.Instance.GameToUI_GetScoreEvent(1);
                SingletonBehaviour<MissionManager>.Instance.UpdateMission(MissionManager.MissionType.GetOneScore, 1);
            }
            // Strict comparison, so each survive tick waits until just past one second.
            if (timeSinceLastTimeSurvive > timeSurviveRate)
            {
                timeSinceLastTimeSurvive = 0;
                SingletonBehaviour<MissionManager>.Instance.UpdateMission(MissionManager.MissionType.SurviveOneSecond, 1);
            }

            float tempFillAmount = 0;
            if (thereIsEnemyNearby)
            {
                tempFillAmount = feverFillSpeed * Time.deltaTime;
            }
            else
            {
                // Draining is also clamped at zero below, so a meter that is already empty stays
                // at 0.
                tempFillAmount = feverFillSpeed * (-0.7f) * Time.deltaTime;
            }
            currentFeverFillAmount += tempFillAmount;
            // The meter can reach 1 on many frames, but the isInFeverState check fires the splash,
            // mission and start sound only on the first of them.
            if (currentFeverFillAmount >= 1f)
            {
                currentFeverFillAmount = 1f;
                if (!isInFeverState)
                {
                    isInFeverState = true;
                    SingletonBehaviour<UIManager>.Instance.ShowFeverScreenSplash();
                    SingletonBehaviour<MissionManager>.Instance.UpdateMission(MissionManager.MissionType.ActivateOneCombo, 1);
                    SingletonBehaviour<AudioController>.Instance.PlayEffectClip(AudioController.EffectType.ComboStart);
                }
            }
            else if(currentFeverFillAmount<=0)
            {
                currentFeverFillAmount = 0;
                // Leaving fever clears the combo, so the combo lasts only as long as fever does.
                if (isInFeverState)
                {
                    isInFeverState = false;
                    SingletonBehaviour<UIManager>.Instance.HideFeverScreenSplash();
                    currentCombo = 0;
                    SingletonBehaviour<UIManager>.Instance.HideCombo();
                    SingletonBehaviour<AudioController>.Instance.PlayEffectClip(AudioController.EffectType.ComboEnd);
                }
            }
            feverCd.fillAmount = currentFeverFillAmount;

            if (isInHurtState)
            {
                // PingPong bounces Time.time * hurtFlashSpeed between 0 and emissionCeil −
                // emissionFloor. With the defaults, alpha swings between 0.3 and 1 and back every
                // 1.4 s.
                float alpha = emissionFloor + Mathf.PingPong(Time.time * hurtFlashSpeed, emissionCeil - emissionFloor);
                Color finalColor = Color.yellow * Mathf.LinearToGammaSpace(alpha);
                playerMat.SetColor("_EmissionColor", finalColor);
            }
        }
    }

    void LateUpdate()
    {
        CheckFeverStateInLateUpdate();
    }

    void CheckFeverStateInLateUpdate()
    {
        // In LoopDrive the flag and count are never touched. After ResetPlayer the flag stays
        // false there, and the meter stays empty.
        if (DataController.gameMode==DataController.GameMode.LoopDrive)
        {
            return;
        }
        // Enemies must report during Update, before this LateUpdate, or their report is counted
        // toward the following frame.
        thereIsEnemyNearby = lastFrameNearbyEnemyNum != 0;
        lastFrameNearbyEnemyNum = 0;
        if (thereIsEnemyNearby)
        {
            if (!feverArea.gameObject.activeSelf)
            {
                feverArea.gameObject.SetActive(true);
            }
        }
        else
        {
            if (feverArea.gameObject.activeSelf)
            {
                feverArea.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds one for each call strictly closer than nearbyDist. A caller must report every frame to
    /// keep the fever area shown.
    /// </summary>
    public void ContributeToNearbyEnemyNum(Vector3 pos)
    {
        float dist = Vector3.Distance(transform.position, pos);
        if (dist<nearbyDist)
        {
            lastFrameNearbyEnemyNum++;
        }
    }

    public void GetHurt()
    {
        if (SingletonBehaviour<TestManager>.Instance.noColliderToggle.isOn)  // 测试
        {
            return;
        }

        if (DataController.topPanel!=DataController.TopPanel.InGame)
        {
            return;
        }
        // Only the first hit in a window does damage. Later hits return before the shake, sound
        // and health loss until ResetHurtState clears the flag.
        if (!isInHurtState)
        {
            isInHurtState = true;
            StartCoroutine(ResetHurtState());
        }
        else
        {
            return;
        }
        Camera.main.DOShakePosition(0.5f, .1f, 10, 90);

        SingletonBehaviour<AudioController>.Instance.PlayEffectClip(AudioController.EffectType.PlayerGetHurtClip);
        currentHealth--;
        SingletonBehaviour<UIManager>.Instance.ShowCurrentHealth(currentHealth);
        // Starting from 3 health: the first hit shows light damage, the second swaps to hard
        // damage, and the third kills the car.
        if (currentHealth==2)
        {
            lightDamageEffect.SetActive(true);
        }
        else if(currentHealth==1)
        {
            lightDamageEffect.SetActive(false);
            hardDamageEffect.SetActive(true);
        }
        else if(currentHealth==0)
        {
            SingletonBehaviour<UIManager>.Instance.HideFeverScreenSplash();
            SingletonBehaviour<SteeringWheel>.Instance.Reset();
            isInFeverState = false;
            SingletonBehaviour<UIManager>.Instance.HideFeverScreenSplash();
            currentCombo = 0;
            SingletonBehaviour<UIManager>.Instance.HideCombo();

            // Deactivating stops this object's Update, LateUpdate and running coroutines,
            // including ResetHurtState. RevivePlayer turns the car on again and restarts
            // protection.
            gameObject.SetActive(false);
            SingletonBehaviour<PlayerManager>.Instance.GeneratePlayerExplosion();
            // The score must be strictly above the threshold, and the revive count is spent before
            // the request. In CarVsCops a score of 60 qualifies and 59 does not.
            int reviveMinScore = DataController.gameMode == DataController.GameMode.CarVsCops ? 59 : 95;
            if (SingletonBehaviour<DataController>.Instance.restReviveTimes>=1 && SingletonBehaviour<DataController>.Instance.GamePnlScore>reviveMinScore)
            {
                SingletonBehaviour<DataController>.Instance.restReviveTimes--;
                SingletonBehaviour<GameMessager>.Instance.GameToUI_TryToRevive();
            }
            else
            {
                SingletonBehaviour<GameMessager>.Instance.GameToUI_GameOverEvent();
            }
        }
    }

    public bool IsInFeverState()
    {
        return isInFeverState;
    }

    IEnumerator ResetHurtState()
    {
        yield return new WaitForSeconds(hurtMaxDuration);
        isInHurtState = false;
        playerMat.SetColor("_EmissionColor", Color.clear);
    }

    public void SetInProtectionMode()
    {
        // Starts an invulnerability window without taking health. Update pulses the emission as it
        // does after a hit.
        isInHurtState = true;
        StartCoroutine(ResetHurtState());
    }
}
