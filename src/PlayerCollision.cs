/*
 * Touching a BonusObject-tagged trigger adds two seconds to the shared GameTimer and destroys the
 * bonus.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("BonusObject"))
        {
            GameTimer.Instance.AddTime(2f);
            Destroy(other.gameObject);
        }
        
    }
}
