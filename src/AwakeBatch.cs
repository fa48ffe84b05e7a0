using UnityEngine;

public class AwakeBatch : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Combines static children under this object once, so they should not move afterwards.
        StaticBatchingUtility.Combine(gameObject);
    }

}
