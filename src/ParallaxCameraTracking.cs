/*
 * Moves this object onto the assigned camera's position every frame.
 */
using UnityEngine;

public class ParallaxCameraTracking : MonoBehaviour
{
    [SerializeField] private Transform orthoCameraTransform;

    void Update()
    {
        transform.position = orthoCameraTransform.position;
    }
}
