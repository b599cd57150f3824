/*
 * Particle coin effect started by the B key. It plays the burst, waits half its lifetime, then
 * tweens the emitter to a fixed local point and reverses every live particle's velocity so they
 * fly back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CoinCollectingEffect : MonoBehaviour
{
    private ParticleSystem ps;
    private ParticleSystem.Particle[] particles;

    public Transform coinTrans;
    public Camera uiCamera;

    public float halfLifetime = 1f;

    private Vector3 posInit;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        posInit = transform.position;
    }

    IEnumerator PlayCoinEffect()
    {
        transform.position = posInit;
        ps.Stop();
        Debug.Log("particle start");
        // Lifetime is twice halfLifetime so particles live through both the outward half and the
        // reversed half.
        ps.startLifetime = halfLifetime * 2f;
        ps.Play();
        yield return new WaitForSeconds(halfLifetime);
        Vector3 pos = uiCamera.ScreenToWorldPoint(coinTrans.position);
        pos = new Vector3(5, 7.3f, transform.localPosition.z);
        transform.DOLocalMove(pos, halfLifetime);
        Reverse();
    }

    void Reverse()
    {
        Debug.Log("particle reverse");
        // The buffer is sized to maxParticles so GetParticles can copy every live particle; only
        // the returned count is touched and written back.
        particles = new ParticleSystem.Particle[ps.main.maxParticles];
        int particleNum = ps.GetParticles(particles);
        for (int i = 0; i < particleNum; i++)
        {
            // Negating velocity sends each particle back along the path it came.
            particles[i].velocity = -particles[i].velocity;
        }
        ps.SetParticles(particles, particleNum);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.B))
        {
            StartCoroutine(PlayCoinEffect());
        }
    }
}
