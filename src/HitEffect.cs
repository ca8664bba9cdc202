using UnityEngine;

/// <summary>
/// On the hit-effect prefab: removes its object after lifetime seconds.
/// </summary>
public class HitEffect : MonoBehaviour
{
    public float lifetime = 0.3f;

    void Start()
    {
        Destroy(gameObject, lifetime);
    }
}
