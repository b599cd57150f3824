/*
 * While a raycast finds ground within 0.1 units below this object, a skid-mark child created from
 * the prefab rides along with it. When the ground is lost, the mark is detached so it stays in the
 * world, and a fresh one is made on the next ground contact.
 */
using UnityEngine;

/// <summary>
/// 显示不同的刹车车印
/// </summary>
public class SkidMark : MonoBehaviour
{
    public GameObject skidMarkPrefab;

    private GameObject skidMark; //刹车车印

    private void Start()
    {
        // Start creates the first mark whatever the game state, so one is ready before play
        // begins.
        if (skidMark == null)
        {
            skidMark = Instantiate(skidMarkPrefab, transform.position, transform.rotation);
            skidMark.transform.parent = transform;
            skidMark.transform.localPosition = Vector3.zero;
            skidMark.transform.localRotation = Quaternion.identity;
        }
    }

    private void Update()
    {
        if (DataController.gameState != DataController.GameState.Playing)
        {
            return;
        }
        // The ray points down this object's local up axis and accepts a hit of any collider.
        if (Physics.Raycast(transform.position, -transform.up, 0.1f))
        {
            if (skidMark == null)
            {
                skidMark = Instantiate(skidMarkPrefab, transform.position, transform.rotation);
                skidMark.transform.parent = transform;
                skidMark.transform.localPosition = Vector3.zero;
                skidMark.transform.localRotation = Quaternion.identity;
            }
        }
        else
        {
            if (skidMark != null)
            {
                // Detaching the mark leaves it at its current world position and ends its link to
                // the object, so the next contact starts a new mark.
                skidMark.transform.parent = null;
                skidMark = null;
            }
        }
    }
}
