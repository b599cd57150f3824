using UnityEngine;

public class TireUv : MonoBehaviour
{
    public float speed;

    private TrailRenderer tr;
    private Vector2 OFF;

    void Start()
    {
        tr = GetComponent<TrailRenderer>();
        // The trail material is fetched once here and then scrolled along x at speed units per
        // second.
        OFF = tr.material.mainTextureOffset;
    }
    void Update()
    {
        OFF.x += speed * Time.deltaTime;
        tr.material.mainTextureOffset = OFF;
    }
}
