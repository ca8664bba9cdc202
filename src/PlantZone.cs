/*
 * While a Player-tagged collider is inside this trigger, E replays the Farming_Ventil animation
 * and calls GrowSeed on every assigned Soil bed, skipping empty slots.
 */
using UnityEngine;

public class PlantZone : MonoBehaviour
{
    [SerializeField] private Soil[] gardenBeds;

    private bool playerInside;
    [SerializeField] private Animator anim;
    
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
            playerInside = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
            playerInside = false;
    }
    
    private void Update()
    {
    if (playerInside && Input.GetKeyDown(KeyCode.E))
    {
        // Layer -1 with normalized time 0 restarts the state from its beginning, even if it is
        // already playing.
        anim.Play("Farming_Ventil", -1, 0f);

        foreach (var bed in gardenBeds)
        {
            if (bed != null)
            {
                bed.GrowSeed();
            }
        }
    }
    }
}
