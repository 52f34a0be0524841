/*
 * Teleports any object entering this trigger to a fixed destination.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    [SerializeField] private Vector3 destination;

    void OnTriggerEnter2D(Collider2D collider)
    {
        collider.gameObject.transform.position = destination;
    }
}
