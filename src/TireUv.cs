/*
 * Scrolls a trail renderer's texture sideways at speed units per second, to animate tyre tracks.
 */
using UnityEngine;

public class TireUv : MonoBehaviour
{
    public float speed;

    private TrailRenderer tr;
    private Vector2 offset;

    void Start()
    {
        tr = GetComponent<TrailRenderer>();
        // The offset starts from the material's own offset and builds up in this field from there.
        offset = tr.material.mainTextureOffset;
    }
    void Update()
    {
        offset.x += speed * Time.deltaTime;
        tr.material.mainTextureOffset = offset;
    }
}
