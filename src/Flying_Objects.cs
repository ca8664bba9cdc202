/*
 * Spawns a random prefab at a jittered spawn point every spawnInterval seconds and flies each one
 * in a coroutine toward a jittered target, growing and spinning it along the way. Each item is
 * destroyed two seconds after it arrives. activeItems keeps the live instances so ClearAllItems
 * can remove them, and destroyed entries are pruned from it every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flying_Objects : MonoBehaviour
{
    [Header("Точки спавна и назначения")]
    public Transform spawnPoint;
    public Transform targetPoint;

    [Header("Настройки префабов")]
    public GameObject[] itemPrefabs;
    public Vector2 minMaxScale = new Vector2(0.5f, 2f);

    [Header("Настройки движения")]
    public float spawnInterval = 1f;
    public float flightSpeed = 5f;
    public float rotationSpeed = 90f;

    [Header("Рандомизация")]
    public Vector2 randomSpawnOffset = new Vector2(1f, 1f);
    public Vector2 randomTargetOffset = new Vector2(1f, 1f);

    private List<GameObject> activeItems = new List<GameObject>();
    private float spawnTimer;

    void Update()
    {
        spawnTimer += Time.deltaTime;

        if (spawnTimer >= spawnInterval)
        {
            SpawnItem();
            // Reset to zero rather than reduced, so leftover time is dropped: with an interval of
            // 1 and 0.3 s frames, spawns fall at 1.2 s and 2.4 s.
            spawnTimer = 0f;
        }

        UpdateFlyingItems();
    }

    void SpawnItem()
    {
        // When setup is missing, a warning is logged every interval instead of spawning.
        if (itemPrefabs.Length == 0 || spawnPoint == null || targetPoint == null)
        {
            Debug.LogWarning("Не все параметры настроены!");
            return;
        }

        int randomIndex = Random.Range(0, itemPrefabs.Length);
        GameObject prefab = itemPrefabs[randomIndex];

        Vector3 spawnPos = spawnPoint.position + GetRandomOffset(randomSpawnOffset);
        Vector3 targetPos = targetPoint.position + GetRandomOffset(randomTargetOffset);

        GameObject newItem = Instantiate(prefab, spawnPos, GetRandomRotation());
        activeItems.Add(newItem);

        StartCoroutine(FlyItemCoroutine(newItem, spawnPos, targetPos));
    }

    System.Collections.IEnumerator FlyItemCoroutine(GameObject item, Vector3 startPos, Vector3 targetPos)
    {
        float startScale = 0.1f;
        float targetScale = Random.Range(minMaxScale.x, minMaxScale.y);

        float distance = Vector3.Distance(startPos, targetPos);
        float journey = 0f;

        item.transform.localScale = Vector3.one * startScale;

        while (journey < 1f)
        {
            // The item may be destroyed early, for example by ClearAllItems, so the coroutine
            // stops.
            if (item == null) yield break;

            // Dividing by distance makes flightSpeed units per second: a 10-unit flight at speed 5
            // ends after about 2 s whatever the frame rate.
            journey += (Time.deltaTime * flightSpeed) / distance;

            // Lerp clamps the fraction to 1, so the final overshooting step lands exactly on the
            // target.
            item.transform.position = Vector3.Lerp(startPos, targetPos, journey);

            float currentScale = Mathf.Lerp(startScale, targetScale, journey);
            item.transform.localScale = Vector3.one * currentScale;

            // Rotate defaults to local space, so the spin is about the item's own Z axis from its
            // random start rotation.
            item.transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);

            yield return null;
        }

        if (item != null)
        {
            item.transform.localScale = Vector3.one * targetScale;
            Destroy(item, 2f);
        }
    }

    Vector3 GetRandomOffset(Vector2 offsetRange)
    {
        // Offsets only world X and Y; Z stays that of the point.
        return new Vector3(
            Random.Range(-offsetRange.x, offsetRange.x),
            Random.Range(-offsetRange.y, offsetRange.y),
            0
        );
    }

    Quaternion GetRandomRotation()
    {
        return Quaternion.Euler(
            Random.Range(0f, 360f),
            Random.Range(0f, 360f),
            Random.Range(0f, 360f)
        );
    }

    void UpdateFlyingItems()
    {
        // Iterates backwards so RemoveAt does not skip the element after a removed one; destroyed
        // objects compare equal to null in Unity.
        for (int i = activeItems.Count - 1; i >= 0; i--)
        {
            if (activeItems[i] == null)
            {
                activeItems.RemoveAt(i);
            }
        }
    }

    public void ClearAllItems()
    {
        foreach (GameObject item in activeItems)
        {
            if (item != null)
                Destroy(item);
        }
        activeItems.Clear();
    }

    void OnDrawGizmosSelected()
    {
        if (spawnPoint != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(spawnPoint.position, 0.5f);
        }

        if (targetPoint != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(targetPoint.position, 0.5f);
        }

        if (spawnPoint != null && targetPoint != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(spawnPoint.position, targetPoint.position);
        }
    }
}
