/*
 * Turns the object to face the main camera each frame and rescales it so it keeps a roughly
 * constant on-screen size. The camera is looked up again if it was missing.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Camera cam;
    public float size = 1;

    // Use this for initialization
    void Start()
    {
        cam = Camera.main;
    }

    void LateUpdate()
    {
        if (cam == null)
        {
            cam = Camera.main;
        }

        transform.LookAt(cam.transform, cam.transform.up);
        transform.localScale = Vector3.one * CalculateGizmoScale(transform.position) * size;

        Vector3 angles = transform.localRotation.eulerAngles;

        transform.localRotation = Quaternion.Euler(angles);
    }

    float CalculateGizmoScale(Vector3 pos)
    {
        // Depth is measured along the camera's forward axis, not as straight-line distance.
        float distToCamera = Vector3.Dot(pos - cam.transform.position, cam.transform.forward);
        float screenWidth = cam.pixelWidth;
        float screenHeight = cam.pixelHeight;
        // For a 1920x1080 view this diagonal is about 2203 pixels; with a 60 degree FOV,
        // perspectiveScale is about 3816, so an object 10 units ahead scales to about 0.26 times
        // size.
        float resScale = Mathf.Sqrt(screenWidth * screenWidth + screenHeight * screenHeight);
        float perspectiveScale = resScale * Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad);
        // Objects behind the camera give a negative depth, which is clamped to a tiny positive
        // scale.
        return Mathf.Max(0.00010f, distToCamera / perspectiveScale * 100);
    }
}
