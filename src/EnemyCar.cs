/*
 * Runs one pooled enemy vehicle, a cop car or a missile, and settles the damage it takes. Each
 * spawn re-enables the object, so OnEnable calls ResetEnemy to reload speeds, health and damage
 * visuals, while Start caches the rigidbody, player and loop center once. In CarVsCops, Update
 * drives the car forward and LateUpdate steers it toward the player; in other modes LateUpdate
 * walks it in to a ring around the world origin and then circles it there. Trigger contacts open a
 * short protection window and call GetHurt, which at zero health hides the car, lowers
 * EnemyManager's live count and awards score. Substrings "Small", "Big" and "Missile" in the
 * object name pick the behaviour throughout.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyCar : MonoBehaviour
{
    /// <summary>
    /// Both are set in Start; LateUpdate does nothing while player is null, so no steering happens
    /// without a player.
    /// </summary>
    private Rigidbody rb;
    private PlayerCar player;

    [HideInInspector]
    public int currentHealth;

    [Header("Damage Effect---")]
    public GameObject lightDamageEffect;
    public GameObject hardDamageEffect;

    /// <summary>
    /// Set by a trigger contact and cleared by LateUpdate once timeSinceLastHurt passes
    /// protectionTime; while it is set, both trigger handlers ignore every contact, so one long
    /// overlap costs at most one health per window.
    /// </summary>
    private bool isHurt = false;
    private float timeSinceLastHurt = 0;
    // Cop cars are immune from damage for 1s after being hit.
    public float protectionTime = 1.0f;

    [Header("enemy death multiplier --- ")]
    public int deathMultiplifer;    // 击败不同敌人所获得的分数加成不一样

    [Header("Move Speed---")]
    public float moveSpeed = 1.0f;

    [Header("rotateSpeed---")]
    public float rotateSpeed = 1.0f;

    [Header("Max Health---")]
    public int enemyMaxHealth = 5;

    // 车留下的拖痕
    [Header("trail mark --- ")]
    public GameObject trailLeft;
    public GameObject trailRight;

    /// <summary>
    /// Set in Start: every enemy whose name lacks "Small" uses the inner radius and speed in
    /// LoopMove.
    /// </summary>
    private bool isInnerTrace;
    private Transform loopCenter;
    /// <summary>
    /// Becomes true the first frame the car is inside its ring radius and stays true until
    /// ResetEnemy, so the car switches from driving in to circling only once per spawn.
    /// </summary>
    private bool arriveInTrace;

    private float timeSinceTurn;


    /// <summary>
    /// OnEnable runs on every pool spawn, so each reuse starts from the state ResetEnemy sets.
    /// </summary>
    private void OnEnable()
    {
        UIMessager.EscClickEvent += OnBackBtnClick;

        ResetEnemy();
    }

    private void OnDisable()
    {
        UIMessager.EscClickEvent -= OnBackBtnClick;
    }

    private void SetTestData()
    {
        // "Big" cars deliberately read the "Small" values; names matching neither keep their
        // inspector speeds.
        if (gameObject.name.Contains("Small") || gameObject.name.Contains("Big"))
        {
            moveSpeed = TestManager.Instance.GetEnemySpeed("Small");
            rotateSpeed = TestManager.Instance.GetEnemyTurn("Small");
        }
        else if (gameObject.name.Contains("Missile"))
        {
            moveSpeed = TestManager.Instance.GetEnemySpeed("Missile");
            rotateSpeed = TestManager.Instance.GetEnemyTurn("Missile");
        }
    }

    /// <summary>
    /// Hiding here skips GetHurt, so EnemyManager's live counts stay as they are until its
    /// ResetEnemy zeroes them.
    /// </summary>
    private void OnBackBtnClick()
    {
        // 如果逃跑的话，应该把出现的敌人隐藏一下
        if(DataController.topPanel == DataController.TopPanel.InGame)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        player = PlayerManager.Instance.GetPlayer();

        loopCenter = SceneManager.Instance.GetLoopCenterTransform();

        isInnerTrace = !gameObject.name.Contains("Small");
    }

    private void ResetEnemy()
    {
        SetTestData();

        // Loop mode
        arriveInTrace = false;
        timeSinceTurn = 0.0f;

        // 重生的敌方车辆
        isHurt = false;
        timeSinceLastHurt = 0;
        currentHealth = enemyMaxHealth;
        // The trails hidden at death show again once the pool has moved the car to its new spot.
        Invoke("DelayShowTrail", 0.1f);

        // Missiles start with the hard effect on and other enemies with both effects off; the
        // activeSelf checks only avoid redundant SetActive calls.
        if (!gameObject.name.Contains("Missile"))
        {
            if (lightDamageEffect.activeSelf)
            {
                lightDamageEffect.SetActive(false);
            }
            if (hardDamageEffect.activeSelf)
            {
                hardDamageEffect.SetActive(false);
            }
        }
        else
        {
            if (lightDamageEffect.activeSelf)
            {
                lightDamageEffect.SetActive(false);
            }
            if (!hardDamageEffect.activeSelf)
            {
                hardDamageEffect.SetActive(true);
            }
        }
    }

    void Update()
    {
        // On the sub-mode start panel every active enemy hides itself on its next frame.
        if(DataController.topPanel == DataController.TopPanel.SubModeStart && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        if(DataController.gameMode == DataController.GameMode.CarVsCops && player != null)
        {
            // Forward motion in CarVsCops comes only from this translation; ChaseMove zeroes
            // rigidbody velocity and only turns the car.
            transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);

            player.ContributeToNearbyEnemyNum(transform.position);      // 告诉玩家附近有多少警车
        }
    }

    private void LateUpdate()
    {
        if(player == null)      return;

        if(DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            ChaseMove();
        }
        else
        {
            LoopMove();
        }

        // Protection ends on the first frame the timer strictly exceeds protectionTime, after
        // which contacts count again.
        if (isHurt)
        {
            timeSinceLastHurt += Time.deltaTime;
            if (timeSinceLastHurt > protectionTime)
            {
                timeSinceLastHurt = 0;
                isHurt = false;
            }
        }

        transform.position = new Vector3(transform.position.x, 0.0f, transform.position.z);      // 保障不会发生Y轴上的位置的变化
    }

    private void ChaseMove()
    {
        // The y of the cross product is the sine of the angle to the player with a sign for the
        // side, e.g. player straight to the right gives -1 and so a full rotateSpeed turn to the
        // right, 30 degrees off gives half that, and the turn fades out as the car lines up.
        Vector3 targetDir = player.transform.position - rb.position;
        targetDir.Normalize();
        float rotateAmount = Vector3.Cross(targetDir, transform.forward).y;

        // Clearing velocity each frame keeps collisions from pushing the car around.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = new Vector3(0, -rotateAmount * rotateSpeed, 0);
    }

    private void LoopMove()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        float curTraceRadius = isInnerTrace ? EnemyManager.Instance.innerTraceRadius : EnemyManager.Instance.outerTraceRadius;

        // Distance is measured to the world origin, which is also the centre RotateAround circles
        // below.
        if (Vector3.Distance(transform.position, Vector3.zero) < curTraceRadius)
        {
            arriveInTrace = true;
        }

        if (!arriveInTrace)
        {
            // Until the ring is reached the car faces loopCenter and moves straight in at
            // enemyGoInSpeed.
            transform.LookAt(loopCenter);

            transform.position += transform.forward * 
                EnemyManager.Instance.enemyGoInSpeed * Time.deltaTime;
        }
        else
        {
            float curTraceSpeed = isInnerTrace ? EnemyManager.Instance.innerTraceSpeed : EnemyManager.Instance.outerTraceSpeed;

            // The angle is curTraceSpeed × 0.02 degrees per frame, not scaled by frame time, e.g.
            // a speed of 50 turns the car 1 degree about the origin each frame.
            transform.RotateAround(Vector3.zero, Vector3.up, curTraceSpeed * 0.02f);    // 增加平稳性

            Vector3 radialDir = transform.position - Vector3.zero;
            radialDir.Normalize();

            Vector3 tangent = Vector3.zero;

            // At a point on +x the outer tangent is +z and the inner one -z, so the two rings face
            // opposite ways along the circle.
            if (isInnerTrace)
            {
                tangent = -Vector3.Cross(radialDir, Vector3.up);
            }
            else
            {
                tangent = Vector3.Cross(radialDir, Vector3.up);
            }

            // Facing eases toward the tangent by at most enemyLoopRotSpeed × deltaTime radians a
            // frame instead of snapping; 0 magnitude change keeps the vector's length.
            Vector3 newForward = Vector3.RotateTowards(transform.forward, tangent, 
                EnemyManager.Instance.enemyLoopRotSpeed * Time.deltaTime, 0.0f);
            transform.rotation = Quaternion.LookRotation(newForward);
             
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (isHurt)     return;

        // In a cop-to-cop contact each car hurts only itself through its own trigger; missiles
        // neither cause nor take damage from other enemies.
        if (other.gameObject.tag == "Enemy" && !other.gameObject.name.Contains("Missile") && !gameObject.name.Contains("Missile"))
        {
            isHurt = true;
            timeSinceLastHurt = 0f;

            GetHurt();
        }
        if (other.gameObject.tag == "PlayerCar")
        {
            isHurt = true;
            timeSinceLastHurt = 0f;

            player.GetHurt();
            GetHurt();
        }

        if (!gameObject.activeSelf)     return;
    }

    /// <summary>
    /// Repeats the OnTriggerEnter checks so a car still overlapping when its protection window ends
    /// is hit again.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (isHurt)     return;
        if (!gameObject.activeSelf)     return;

        // Remember to the code in OnTirgger and OnCollision
        if (other.gameObject.tag == "Enemy" && !other.gameObject.name.Contains("Missile") && !gameObject.name.Contains("Missile"))
        {
            isHurt = true;
            timeSinceLastHurt = 0f;

            GetHurt();
        }
        if (other.gameObject.tag == "PlayerCar")
        {
            isHurt = true;
            timeSinceLastHurt = 0f;

            player.GetHurt();
            GetHurt();
        }
    }

    private void OnTriggerExit(Collider other)
    {
       
    }

    private void GetHurt()
    {
        // In CarVsCops a hit costs one health; in any other mode a single hit destroys the car.
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            currentHealth--;
        }
        else
        {
            currentHealth = 0;
        }

        if (currentHealth == 2)
        {
            // First Gear Damage
            lightDamageEffect.SetActive(true);
        }
        else if (currentHealth == 1)
        {
            // Second Gear Damage
            lightDamageEffect.SetActive(false);
            hardDamageEffect.SetActive(true);
        }
        else if(currentHealth == 0)
        {
            // Lowering the matching count frees a slot for EnemyManager's spawner, which caps each
            // count at its pool size.
            if (gameObject.name.Contains("Small"))
            {
                EnemyManager.Instance.existingSmallPoliceCarNum--;
            }
            else if (gameObject.name.Contains("Big"))
            {
                EnemyManager.Instance.existingBigPoliceCarNum--;
            }
            else if (gameObject.name.Contains("Missile"))
            {
                EnemyManager.Instance.existingMissileNum--;
            }

            if(trailLeft != null && trailRight!=null)
            {
                trailLeft.SetActive(false);
                trailRight.SetActive(false);
            }

            // The method keeps running after the object is hidden, so the explosion, sound and
            // score below still happen.
            gameObject.SetActive(false);

            if(DataController.topPanel == DataController.TopPanel.InGame)
            {
                // 只有在游戏里死亡的时候才生成爆炸动画，主页里被撞飞的时候不要生成
                EnemyManager.Instance.GenerateExplosion(transform.position);
            }

            // Enemy chase audio
            AudioController.Instance.PlayEffectClip(AudioController.EffectType.PoliceCarCrashClip);

            // Score
            if(player.IsInFeverState())
            {
                // 在Fever状态里的话，会有额外的加成
                player.currentCombo += 1;
                // The combo is raised before the score below, so a kill in fever scores with the
                // new combo.
                UIManager.Instance.ShowComboAndAddScoreEffect(player.currentCombo, deathMultiplifer);
            }

            // E.g. combo 2 and multiplier 50 give 100, sent both to the UI and to the score
            // mission.
            int score = player.currentCombo * deathMultiplifer;
            GameMessager.Instance.GameToUI_GetScoreEvent(score);
            MissionManager.Instance.UpdateMission(MissionManager.MissionType.GetOneScore, score);
            // Missiles add score but do not count toward the destroy-a-cop mission.
            if (gameObject.name.Contains("Small") || gameObject.name.Contains("Big"))
            {
                MissionManager.Instance.UpdateMission(MissionManager.MissionType.DestroyOneCop, 1);
            }
        }
        
        
        
    }

    /// <summary>
    /// Called by Invoke 0.1 s after ResetEnemy.
    /// </summary>
    private void DelayShowTrail()
    {
        if(trailRight != null && trailLeft != null)
        {
            trailLeft.SetActive(true);
            trailRight.SetActive(true);
        }
    }
}
