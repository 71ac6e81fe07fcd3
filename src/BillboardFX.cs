/*
 * Each late frame, turns the object to match the main camera's rotation, with its starting
 * rotation kept as an offset.
 */
using UnityEngine;

public class BillboardFX : MonoBehaviour
{
    Camera mainCamera;
    Quaternion originalRotation;

    void Start()
    {
        originalRotation = transform.rotation;
        mainCamera = Camera.main;
    }

    private void LateUpdate()
    {
        transform.rotation = mainCamera.transform.rotation * originalRotation;
    }


}
