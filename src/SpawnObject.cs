/*
 * Spawns a copy of prefabToSpawn at spawnPoint when the Player-tagged object is within
 * interactDistance and E is pressed. currentSpawnedObject allows one live copy at a time. Once
 * that copy is destroyed, Unity's null comparison lets another be spawned.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour
{
    [Header("Настройки спавна")]
    public GameObject prefabToSpawn;      
    public Transform spawnPoint;         
    public float interactDistance = 3f;   

    private Transform player;
    private GameObject currentSpawnedObject;

    void Start()
    {
        // The player is looked up once. If nothing is tagged Player, Update does nothing for the
        // life of this component.
        player = GameObject.FindGameObjectWithTag("Player")?.transform;
    }

    void Update()
    {
        if (player == null) return;

        float distance = Vector3.Distance(player.position, transform.position);

        if (distance <= interactDistance && Input.GetKeyDown(KeyCode.E))
        {
            TrySpawnPrefab();
        }
    }

    void TrySpawnPrefab()
    {
        if (currentSpawnedObject != null) // если объект уже существует
        {
            Debug.Log("Предмет уже существует на сцене.");
            return;
        }

        if (prefabToSpawn != null && spawnPoint != null)
        {
            currentSpawnedObject = Instantiate(prefabToSpawn, spawnPoint.position, spawnPoint.rotation);
        }
        else
        {
            Debug.LogWarning("Prefab или точка спавна не назначены!");
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, interactDistance);
    }
}
