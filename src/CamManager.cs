/*
 * Keeps a parent camera transform on the player's position each late frame and can shake it for a
 * set time. Shake stores the start point and resets the shared timer; while that timer is within
 * shakeTime, LateUpdate stops following and the coroutine moves the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamManager : SingletonBehaviour<CamManager>
{
    [Header("camera follow --- ")]
    public Transform dadCamera;
    public float lerpSpeed;

    [Header("shake ---")]
    public float shakeTime;
    public float shakeRadius;

    private PlayerCar player;

    private Vector3 dadPos;
    private Vector3 shakePos;
    /// <summary>
    /// Starting at float.MaxValue means no shake is running, so LateUpdate follows the player from
    /// the first frame.
    /// </summary>
    private float timer = float.MaxValue;

    void Start ()
	{
        InitCameraPos();
	}

    public void InitCameraPos()
    {
        // The player is read only here, so LateUpdate does nothing until this is called again
        // after a player exists.
        player = SingletonBehaviour<PlayerManager>.Instance.GetPlayer();
        if (player != null)
        {
            dadCamera.position = player.transform.position;
        }
    }

    void LateUpdate()
    {
        // While a shake runs, the shake moves the camera.
        if (player == null || timer <= shakeTime)
        {
            return;
        }

        dadPos = player.transform.position;
        dadCamera.position = dadPos;
    }

    public void Shake()
    {
        timer = 0f;
        shakePos = dadCamera.position;
        StartCoroutine(ShakeCam());
    }

    IEnumerator ShakeCam()
    {
        while (timer <= shakeTime)
        {
            // The target lies within 2 * shakeRadius of the start point; with shakeRadius 0.5 it
            // is at most 1 unit away.
            Vector3 shakeTarget = 2 * Random.insideUnitSphere * shakeRadius + shakePos;
            // Moving a tenth of the way each frame smooths the jitter; LateUpdate follows the
            // player again once the shake ends.
            dadCamera.position = Vector3.Lerp(dadCamera.position, shakeTarget, 0.1f);
            timer += Time.deltaTime;
            yield return null;
        }
    }

    public GameObject GetDadCamera()
    {
        return dadCamera.gameObject;
    }
}
