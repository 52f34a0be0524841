/*
 * Spawns one pickup per configured offset from this object's position, once during Awake. A
 * randomly chosen offset gets the rare prefab, kept in rareObject, or a common prefab when no rare
 * prefab is assigned; every other offset gets a common prefab. Both branches of the coordinate
 * flag give the same world position; the flag only decides whether parenting happens after
 * Instantiate or inside it.
 */
using UnityEngine.UI;
using UnityEngine;

public class PickupSpawner : MonoBehaviour
{
    /// <summary>
    /// Stays null when the offsets array is empty or no rare prefab is assigned.
    /// </summary>
    [HideInInspector] public GameObject rareObject;

    [SerializeField] private Vector2[] spawnLocations;
    [SerializeField] private GameObject commonPrefab;
    [SerializeField] private GameObject rarePrefab;

    [SerializeField] private Transform commonPickupParentTransform;
    [SerializeField] private Transform rarePickupParentTransform;
    [SerializeField] private bool spawnInLocalCoordinates;

    void Awake()
    {
        int locationsCount = spawnLocations.Length;

        // An empty offsets array spawns nothing and leaves rareObject unset.
        if (locationsCount == 0)
            return;

        // The integer overload excludes the upper bound, so three offsets give index 0, 1 or 2.
        int index = Random.Range(0, locationsCount); // Get a random spawn

        if (rarePrefab != null)
        {
            if (spawnInLocalCoordinates)
            {
                rareObject = Instantiate(rarePrefab);
                rareObject.transform.parent = rarePickupParentTransform;
                // Setting the parent first keeps the world position, so this assignment is in
                // world space: offset (1,2) with the object at (5,0) gives (6,2).
                rareObject.transform.position = new Vector2
                    (spawnLocations[index].x + gameObject.transform.position.x, spawnLocations[index].y + gameObject.transform.position.y);
            }
            else
            {
                rareObject = Instantiate(rarePrefab, new Vector2(spawnLocations[index].x + gameObject.transform.position.x, 
                spawnLocations[index].y + gameObject.transform.position.y), Quaternion.identity, rarePickupParentTransform);
            }
        }
        else
        {
            if (spawnInLocalCoordinates)
            {
                GameObject go = Instantiate(commonPrefab);
                go.transform.parent = commonPickupParentTransform;
                go.transform.position = new Vector2
                    (spawnLocations[index].x + gameObject.transform.position.x, spawnLocations[index].y + gameObject.transform.position.y);
            }
            else
            {
                Instantiate(commonPrefab, new Vector2(spawnLocations[index].x + gameObject.transform.position.x,
                spawnLocations[index].y + gameObject.transform.position.y), Quaternion.identity, commonPickupParentTransform);
            }
        }

        // Spawn normal pickups for all the other spawns
        for (int i = 0; i < locationsCount; ++i)
        {
            // Skips the chosen index, which already has its pickup, so each offset gets exactly
            // one.
            if (i != index)
            {
                if (spawnInLocalCoordinates)
                {
                    GameObject go = Instantiate(commonPrefab);
                    go.transform.parent = commonPickupParentTransform;
                    go.transform.position = new Vector2
                        (spawnLocations[i].x + gameObject.transform.position.x, spawnLocations[i].y + gameObject.transform.position.y);
                }
                else
                {
                    Instantiate(commonPrefab, new Vector2(spawnLocations[i].x + gameObject.transform.position.x, 
                        spawnLocations[i].y + gameObject.transform.position.y), Quaternion.identity, commonPickupParentTransform);

                }
            }
        }
    }
}
