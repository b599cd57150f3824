/*
 * Scrolls the ground texture against the camera's horizontal movement so a fixed plane looks like
 * an endless moving floor.
 */
using UnityEngine;

public class ChaseModeGround : MonoBehaviour
{
    public GameObject plane;
    public float uvSpeed;

    private GameObject dadCamera;

    void Start()
    {
        dadCamera = SingletonBehaviour<CamManager>.Instance.GetDadCamera();
        plane.GetComponent<MeshRenderer>().materials[0].SetTextureOffset("_MainTex", Vector2.zero);
    }

    void Update()
    {
        if (dadCamera != null)
        {
            // Camera at x 10, z 4 with uvSpeed 0.1 gives an offset of (-1, -0.4), moving opposite
            // to the camera.
            Vector2 vec = new Vector2(-dadCamera.transform.position.x, -dadCamera.transform.position.z);
            plane.GetComponent<MeshRenderer>().materials[0].SetTextureOffset("_MainTex", vec * uvSpeed);
        }
    }
}
