using UnityEngine;

/// <summary>
/// Counts the time left down to zero; PlayerCollision adds to it for each bonus.
/// </summary>
public class GameTimer : MonoBehaviour
{
    public static GameTimer Instance { get; private set; }

    [Tooltip("Оставшееся время в секундах")]
    public float timeLeft = 60f;

    private void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);
    }

    public void AddTime(float seconds)
    {
        timeLeft += seconds;
    }
}
