/*
 * Growing spawns plantPrefab at the given position with no rotation and destroys the seed.
 * isPlanted and the null check make TryGrow return false instead of spawning twice or spawning
 * with no prefab.
 */
using UnityEngine;

public class Seed : MonoBehaviour
{
    [SerializeField] private GameObject plantPrefab;
    private bool isPlanted;
    
    public GameObject PlantPrefab => plantPrefab;

    public bool TryGrow(Vector3 position)
    {
        if (isPlanted || plantPrefab == null)
            return false;

        Instantiate(plantPrefab, position, Quaternion.identity);
        isPlanted = true;
        
        Destroy(gameObject);
        return true;
    }
}
