/*
 * Keeps a ground tile near the camera by jumping it three tile lengths whenever it falls more than
 * two lengths behind or ahead on the x or z axis.
 */
using UnityEngine;

public class ChaseModePlane : MonoBehaviour
{
    private GameObject dadCamera;
    private float planeLength;

    void Start()
    {
        // Unity's built-in plane is 10 units wide at scale 1, so this is the tile's width in world
        // units.
        planeLength = transform.localScale.x * 10;
        dadCamera = SingletonBehaviour<CamManager>.Instance.GetDadCamera();
    }

    void Update()
    {
        // With planeLength 50, a tile 101 units behind the camera jumps 150 forward and ends 49
        // ahead.
        if (transform.position.z - dadCamera.transform.position.z < planeLength * (-2))
        {
            transform.position += Vector3.forward * planeLength * 3f;
        }
        else if ((transform.position.z - dadCamera.transform.position.z) > planeLength * 2)
        {
            transform.position -= Vector3.forward * planeLength * 3f;
        }

        if (transform.position.x - dadCamera.transform.position.x < planeLength * (-2))
        {
            transform.position += Vector3.right * planeLength * 3f;
        }
        else if ((transform.position.x - dadCamera.transform.position.x) > planeLength * 2)
        {
            transform.position -= Vector3.right * planeLength * 3f;
        }
    }
}
