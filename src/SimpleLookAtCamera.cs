/*
 * Turns this object to face the main camera every frame, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SimpleLookAtCamera : MonoBehaviour
{
    private Camera lookAtCamera;

    private void Start()
    {
        // The camera is looked up once here, so a later change of main camera is not followed.
        lookAtCamera = Camera.main;
    }

    public void Update()
    {
        CamLook();
    }

    public void CamLook()
    {
        transform.LookAt(lookAtCamera.transform);
    }
}
