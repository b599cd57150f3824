/*
 * Places pickup coins from the "Coin" pool. GenerateCoins clears the pool, then in Car Vs Cops
 * spawns one coin per pool entry in the eight cells around the player; otherwise it spawns the
 * single loop coin. A coroutine respawns that loop coin each interval during a Loop Drive run
 * whenever it is missing or inactive, and Coin calls ChangeLoopModeCoinPos to move it on pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinManager : SingletonBehaviour<CoinManager>
{
    /// <summary>
    /// The one coin used in Loop Drive; set by GenerateCoins or the coroutine and moved by
    /// ChangeLoopModeCoinPos.
    /// </summary>
    private GameObject loopModeCoin;

    [Header("coin born radius range --- ")]
    public float innerMinRadius;
    public float innerMaxRadius;
    public float outerMinRadius;
    public float outerMaxRadius;

    private PlayerCar player;
    [Header("coin invisible born radius --- ")]
    public float gridLength = 7.0f;
    [Header("loop mode coin born rate --- ")]
    public float loopModeCoinBornRate = 4.3f;

    void Start()
    {
        StartCoroutine(GenerateLoopModeCoin());
    }

    public void GenerateCoins()
    {
        // Coins of the last run go back to the pool, so a run has only its own.
        foreach (GameObject coin in SingletonBehaviour<PoolManager>.Instance.poolDictionary["Coin"])
        {
            coin.SetActive(false);
        }
        if (DataController.gameMode == DataController.GameMode.CarVsCops)
        {
            // Pool index i becomes grid cell i + 1, so a pool of more than eight coins hits the
            // default branch in GetNewCoinPos.
            for (int i = 0; i < SingletonBehaviour<PoolManager>.Instance.poolDictionary["Coin"].Count; i++)
            {
                Vector3 newPos = GetNewCoinPos(i + 1);
                SingletonBehaviour<PoolManager>.Instance.SpawnFromPool("Coin", newPos, Quaternion.identity);
            }
        }
        else
        {
            Vector3 loopModeNewPos = GetLoopModeCoinPos();
            loopModeCoin = SingletonBehaviour<PoolManager>.Instance.SpawnFromPool("Coin", loopModeNewPos, Quaternion.identity);
        }
    }

    IEnumerator GenerateLoopModeCoin()
    {
        while (true)
        {
            // The wait comes first, so the first check runs one interval after Start.
            yield return new WaitForSeconds(loopModeCoinBornRate);
            if (DataController.topPanel != DataController.TopPanel.InGame || 
                DataController.gameMode != DataController.GameMode.LoopDrive)
            {
                // Outside a Loop Drive run no coin is placed; the check waits for the next interval.
                continue;
            }

            // A loop coin hidden by Esc or the game-over panel counts as missing and is respawned.
            if (loopModeCoin == null ||
                (loopModeCoin != null && !loopModeCoin.activeSelf))
            {
                Vector3 loopModeNewPos = GetLoopModeCoinPos();
                loopModeCoin = SingletonBehaviour<PoolManager>.Instance.SpawnFromPool("Coin", loopModeNewPos, Quaternion.identity);
            }
        }
    }

    public void ChangeLoopModeCoinPos()
    {
        // Requires loopModeCoin to have been spawned first, by GenerateCoins or the coroutine.
        loopModeCoin.transform.position = GetLoopModeCoinPos();
    }

    private Vector3 GetLoopModeCoinPos()
    {
        player = SingletonBehaviour<PlayerManager>.Instance.GetPlayer();
        Vector3 playerCarPos = player.transform.position;
        // Direction from the player toward the world origin; a player at (10, 0, 0) gives (-1, 0,
        // 0).
        Vector3 newPos = Vector3.zero - playerCarPos;
        newPos.Normalize();

        float radius = 1f;
        // Even odds of using the inner or outer ring.
        if (Random.value < 0.5)
        {
            radius = Random.Range(innerMinRadius, innerMaxRadius);
        }
        else
        {
            radius = Random.Range(outerMinRadius, outerMaxRadius);
        }

        // Only x and z are scaled, so the coin lands on the far side of the origin from the
        // player: radius 5 with the direction above gives (-5, 0, 0).
        newPos = new Vector3(newPos.x * radius, newPos.y, newPos.z * radius);
        return newPos;
    }

    public Vector3 GetNewCoinPos(int gridIndex)
    {
        player = SingletonBehaviour<PlayerManager>.Instance.GetPlayer();
        if (player == null)
        {
            // With no player every coin goes to the origin.
            return Vector3.zero;
        }

        float xOffset = 1f;
        float zOffset = 1f;

        // Cells 1-3 are the row ahead (z between gridLength and 2 * gridLength), 4 and 5 are left
        // and right, and 6-8 the row behind; the player's own cell is skipped. With gridLength 7,
        // cell 2 gives x in [-7, 7] and z in [7, 14].
        switch (gridIndex)
        {
            case 1:
                xOffset = Random.Range(-2 * gridLength, -gridLength);
                zOffset = Random.Range(gridLength, 2 * gridLength);
                break;
            case 2:
                xOffset = Random.Range(-gridLength, gridLength);
                zOffset = Random.Range(gridLength, 2 * gridLength);
                break;
            case 3:
                xOffset = Random.Range(gridLength, 2 * gridLength);
                zOffset = Random.Range(gridLength, 2 * gridLength);
                break;
            case 4:
                xOffset = Random.Range(-2 * gridLength, -gridLength);
                zOffset = Random.Range(-gridLength, gridLength);
                break;
            case 5:
                xOffset = Random.Range(gridLength, 2 * gridLength);
                zOffset = Random.Range(-gridLength, gridLength);
                break;
            case 6:
                xOffset = Random.Range(-2 * gridLength, -gridLength);
                zOffset = Random.Range(-2 * gridLength, -gridLength);
                break;
            case 7:
                xOffset = Random.Range(-gridLength, gridLength);
                zOffset = Random.Range(-2 * gridLength, -gridLength);
                break;
            case 8:
                xOffset = Random.Range(gridLength, 2 * gridLength);
                zOffset = Random.Range(-2 * gridLength, -gridLength);
                break;
            default:
                // Here both offsets stay 1, so the coin is placed one unit from the player on x
                // and z.
                Debug.LogWarning("too much coins in pool! index: " + gridIndex);
                break;
        }

        return player.transform.position + new Vector3(xOffset, 0f, zOffset);
    }
}
