/*
 * Moves and turns the camera rig toward the target each frame by frame-rate-scaled interpolation,
 * with height catching up more slowly than the horizontal position.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public LayerMask wallClipMask;

    [SerializeField]
    public Transform target;
    [SerializeField]
    float positionDamping;
    [SerializeField]
    private float rotationDamping;
    [SerializeField]
    float xRotationDamping;
    Vector3 offset, rotationOffset;
    void Start()
    {
        offset = target.InverseTransformPoint(transform.position);
        rotationOffset = target.eulerAngles - transform.eulerAngles;
    }

    private void LateUpdate()
    {
        if (!target)
        {
            Debug.LogError("There is no target!");
            return;
        }

        // With damping 5 at 0.02 s per frame, the rig closes 10% of the gap each frame
        // horizontally.
        Vector3 currentPosition = Vector3.Lerp(transform.position, target.position, Time.deltaTime * positionDamping);
        // Height uses 30% of that rate, so with the same numbers it closes 3% per frame.
        currentPosition.y = Mathf.Lerp(transform.position.y, target.position.y, Time.deltaTime * positionDamping*0.3f);

        transform.position = currentPosition;
        transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, Time.deltaTime * rotationDamping);
        
    }
}
