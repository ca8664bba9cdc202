/*
 * A trigger bed that holds at most one Seed. The first seed to enter is recorded, and any other
 * seed with a rigidbody that enters while the bed is occupied gets an impulse pushing it away. The
 * seed is released when it leaves. GrowSeed, called by PlantZone, grows the recorded seed and
 * clears the slot.
 */
using UnityEngine;

public class Soil : MonoBehaviour
{
    private Seed currentSeed;
    

    [Header("Настройки отталкивания")]
    [SerializeField] private float bounceForce = 4f; // сила выталкивания
    [SerializeField] private float upwardForce = 2f;

    private void OnTriggerEnter(Collider other)
    {
        Seed seed = other.GetComponent<Seed>();
        if (seed == null) return;

        if (currentSeed != null && seed != currentSeed)
        {
            Rigidbody rb = other.attachedRigidbody;
            if (rb != null)
            {
                Vector3 dir = (other.transform.position - transform.position).normalized;
                // The vertical part is made positive and raised, and the vector is not
                // renormalized. For example, dir (0.6, -0.8, 0) with upwardForce 2 becomes (0.6,
                // 1.2, 0) before it is scaled by bounceForce.
                dir.y = Mathf.Abs(dir.y) + upwardForce * 0.2f; 
                rb.AddForce(dir * bounceForce, ForceMode.Impulse);
            }
            return;
        }

        if (currentSeed == null)
            currentSeed = seed;
    }

    private void OnTriggerExit(Collider other)
    {
        Seed seed = other.GetComponent<Seed>();
        if (seed != null && seed == currentSeed)
        {
            currentSeed = null;
        }
    }

    public void GrowSeed()
    {
        if (currentSeed != null)
        {
            currentSeed.TryGrow(currentSeed.transform.position);
            // Cleared even if TryGrow returns false, so a seed that did not grow is no longer
            // tracked.
            currentSeed = null;
        }
    }

    public bool IsOccupied => currentSeed != null;
}
