/*
 * Spawns enemies from PoolManager pools on timers and tracks how many of each kind are out.
 * ResetEnemy has to run before a run starts: it hides every pooled enemy, zeroes the counts and
 * sets the start times and intervals for the current mode. While the top panel is InGame or
 * GameOver, Update spawns small cars from the start, big cars once game time passes
 * bigPoliceCarBornTime, and after missileBornTime either missiles plus one helicopter in CarVsCops
 * or one helicopter alone in other modes. Each count is capped at its pool size and lowered again
 * by EnemyCar.GetHurt when a car dies; GetBornEnemyPos picks each spawn point.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyManager : SingletonBehaviour<EnemyManager>
{
    [Header("enemy born pos offset---")]
    public Vector3[] enemyInitPosOffsets;
        
    [Header("enemy explosion---")]
    public GameObject enemyExplosionPrefab;

    // Expected generated enemy num
    [HideInInspector]
    public int existingSmallPoliceCarNum = 0;
    /// <summary>
    /// Each count is compared with its pool size before spawning and is lowered by EnemyCar.GetHurt
    /// on a death.
    /// </summary>
    [HideInInspector]
    public int existingBigPoliceCarNum = 0;
    [HideInInspector]
    public int existingMissileNum = 0;

    [Header("loop mode speed --------------")]
    public float enemyGoInSpeed;
    /// <summary>
    /// EnemyCar.LoopMove multiplies these by 0.02 to get degrees per frame around the origin.
    /// </summary>
    public float  outerTraceSpeed;
    public float  innerTraceSpeed;

    /// <summary>
    /// Radians per second at which a circling car turns its facing toward the ring's tangent.
    /// </summary>
    public float enemyLoopRotSpeed;

    [Header("coin collecting effect --- ")]
    public GameObject coinCollectingEffectPrefab;

    // indicate if there is a helicopter already created
    private bool  thereIsHelicopter = false;

    /// <summary>
    /// Seconds of game time before big cars and missiles appear; ResetEnemy overwrites both for
    /// CarVsCops and LoopDrive.
    /// </summary>
    public float bigPoliceCarBornTime;
    public float missileBornTime;

    [Header("generate small police car rate--------------------------")]
    public float generateSmallPoliceRate = 3.0f;
    /// <summary>
    /// Starting at 2.5 puts the first small car within half a second of play at a 3 s rate;
    /// ResetEnemy sets it again only for non-chase modes.
    /// </summary>
    private float timeSinceGenerateLastSmallPoliceCar = 2.5f;

    [Header("generate big police car rate-------------------------------")]
    public float generateBigPoliceRate = 3.0f;
    private float timeSinceGenerateLastBigPoliceCar = 2.5f;
    public int bigPoliceCarBornScore = 400;

    [Header("generate missile rate-------------------------------")]
    public float generateMissileRate = 3.0f;
    private float timeSinceGenerateLastMissile = 2.5f;
    public int missileBornScore = 850;

    [Header("generate loop mode enemy pos --- ")]
    public Vector3 loopModeEnemyInitPos = new Vector3(0, 0, 10);

    [Header("loop mode trace radius ------------------ ")]
    public float outerTraceRadius = 5.7f;
    public float innerTraceRadius = 4.0f;

    public void ResetEnemy()
    {
        // Cops of the last run go back to the pool, so the counts below are in step with it also
        // on Restart, which does not pass the sub-mode panel where EnemyCar hides them. So does the
        // helicopter, which hides only on Esc or at game over and would fly on after Pause, Menu.
        foreach (string enemyTag in new string[] { "SmallPoliceCar", "BigPoliceCar", "Missile", "Helicopter" })
        {
            foreach (GameObject enemy in PoolManager.Instance.poolDictionary[enemyTag])
            {
                enemy.SetActive(false);
            }
        }
        existingSmallPoliceCarNum = 0;
        existingBigPoliceCarNum = 0;
        existingMissileNum = 0;
        thereIsHelicopter = false;

        // Modes other than these two keep whatever start times were set before.
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            bigPoliceCarBornTime = 35;
            missileBornTime = 75;
        }
        else if (DataController.gameMode == DataController.GameMode.LoopDrive)
        {
            bigPoliceCarBornTime = 25;
            missileBornTime = 45;
        }

        // Chase Mode
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            generateSmallPoliceRate = 2.0f;
            generateBigPoliceRate = 3.0f;
        }

        // Loop Mode
        else
        {
            // With the timer at 14 and an 18 s interval the first small car in loop mode comes 4
            // seconds in.
            timeSinceGenerateLastSmallPoliceCar = 14f;
            generateSmallPoliceRate = 18.0f;
            generateBigPoliceRate = 10.0f;
        }
    }

    private void Update()
    {
        // Generate small Police Car
        if(DataController.topPanel == DataController.TopPanel.InGame || DataController.topPanel == DataController.TopPanel.GameOver)
        {
            // GameOver is included, so spawning keeps running behind the game over screen.
            timeSinceGenerateLastSmallPoliceCar += Time.deltaTime;

            if (timeSinceGenerateLastSmallPoliceCar >= generateSmallPoliceRate )
            {
                // The timer resets even when the pool is full, so that interval passes without a
                // spawn.
                timeSinceGenerateLastSmallPoliceCar = 0;
                if (existingSmallPoliceCarNum < PoolManager.Instance.poolDictionary["SmallPoliceCar"].Count)
                {
                    PoolManager.Instance.SpawnFromPool("SmallPoliceCar", GetBornEnemyPos(), Quaternion.identity);
                    existingSmallPoliceCarNum++;
                }
            }

            // 小于一定的时间，不生成大警车
            if (DataController.Instance.GetInGameTime() < bigPoliceCarBornTime)
            {
                // Returning ends the whole Update, so the big car and missile timers do not
                // advance before their start times.
                return;
            }

            // Generate Big police Car
            timeSinceGenerateLastBigPoliceCar += Time.deltaTime;

            if (timeSinceGenerateLastBigPoliceCar >= generateBigPoliceRate)
            {
                timeSinceGenerateLastBigPoliceCar = 0;
                if (existingBigPoliceCarNum < PoolManager.Instance.poolDictionary["BigPoliceCar"].Count)
                {
                    PoolManager.Instance.SpawnFromPool("BigPoliceCar", GetBornEnemyPos(), Quaternion.identity);
                    existingBigPoliceCarNum++;
                }
            }

            if (DataController.Instance.GetInGameTime() < missileBornTime)
            {
                return;
            }

            if (DataController.gameMode == DataController.GameMode.CarVsCops)
            {
                // Generate missile 
                timeSinceGenerateLastMissile += Time.deltaTime;
                if (timeSinceGenerateLastMissile >= generateMissileRate)
                {
                    timeSinceGenerateLastMissile = 0;
                    if (existingMissileNum < PoolManager.Instance.poolDictionary["Missile"].Count)
                    {
                        PoolManager.Instance.SpawnFromPool("Missile", GetBornEnemyPos(), Quaternion.identity);
                        existingMissileNum++;

                        // Add Helicopter
                        if (!thereIsHelicopter)
                        {
                            thereIsHelicopter = true;
                            PoolManager.Instance.SpawnFromPool("Helicopter", GetBornEnemyPos(), Quaternion.identity);
                        }
                    }
                }
            }
            else
            {
                // Generate Helicopter directly
                if (!thereIsHelicopter)
                {
                    thereIsHelicopter = true;
                    PoolManager.Instance.SpawnFromPool("Helicopter", GetBornEnemyPos(), Quaternion.identity);
                }
            }
        }
    }

    public void GenerateEnemyExplosion(Vector3 pos)
    {
        GameObject explosion = Instantiate(enemyExplosionPrefab, pos, Quaternion.identity);
        Destroy(explosion, 2f);
    }

    /// <summary>
    /// In CarVsCops cars spawn at the player's position plus a random offset, or at the origin when
    /// there is no player; Random.Range with integers excludes its upper bound, so every offset
    /// index can be chosen.
    /// </summary>
    private Vector3 GetBornEnemyPos()
    {
        if(DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            Vector3 bornPos = Vector3.zero;
            if(PlayerManager.Instance.GetPlayer() != null)
            {
                bornPos = PlayerManager.Instance.GetPlayer().transform.position +
                    enemyInitPosOffsets[Random.Range(0, enemyInitPosOffsets.Length)];
            }
            else
            {
                bornPos = Vector3.zero;
            }


            return bornPos;
        }
        else
        {
            return loopModeEnemyInitPos;
        }
    }
    /// <summary>
    /// EnemyCar.GetHurt calls this; the explosion object is destroyed 2 seconds after it is
    /// created.
    /// </summary>
    public void GenerateExplosion(Vector3 pos)
    {
        GameObject explosion = Instantiate(enemyExplosionPrefab, pos, Quaternion.identity);
        Destroy(explosion, 2f);
    }
}
