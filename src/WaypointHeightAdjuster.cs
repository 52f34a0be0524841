/*
 * Each frame, every waypoint within xTriggerDistance of the bird on the x axis drifts vertically
 * toward the bird's height at one unit per second, so nearby waypoints follow the bird up or down.
 */
using UnityEngine;

public class WaypointHeightAdjuster : MonoBehaviour
{
    [SerializeField]
    GameObject[] waypoints;

    [SerializeField]
    float xTriggerDistance;

    Bird bird;

    void Awake()
    {
        bird = FindObjectOfType<Bird>();
    }

    void Update()
    {
        float birdYLocation = bird.transform.position.y;

        for (int i = 0; i < waypoints.Length; i++)
        {
            if (Mathf.Abs(bird.transform.position.x - waypoints[i].transform.position.x) <= xTriggerDistance)
            {
                // A waypoint at exactly the bird's height gets -1 and moves down.
                int upOrDown = birdYLocation > waypoints[i].transform.position.y ? 1 : -1;

                waypoints[i].transform.Translate(0, upOrDown * Time.deltaTime, 0, bird.transform);
            }
        }
    }
}
