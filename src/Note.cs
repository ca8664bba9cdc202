using UnityEngine;

/// <summary>
/// A rhythm-game note: flies toward its lane's target until it is hit or missed.
/// </summary>
public class Note : MonoBehaviour
{
    public RectTransform rectTransform { get; private set; }
    public int laneIndex;
    /// <summary>
    /// Set by Hit or Miss; the note then stops and R_GameManager skips it.
    /// </summary>
    public bool isHit;

    private Vector2 targetPosition;
    private float speed;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Called by R_GameManager.SpawnNote with the lane, the spawn position, the lane's target and
    /// noteSpeed.
    /// </summary>
    public void Initialize(int lane, Vector2 start, Vector2 target, float noteSpeed)
    {
        laneIndex = lane;
        rectTransform.anchoredPosition = start;
        targetPosition = target;
        speed = noteSpeed;
    }

    void Update()
    {
        if (isHit) return;

        // Units per second of scaled time, the speed R_GameManager turns distance into timing with.
        rectTransform.anchoredPosition = Vector2.MoveTowards(rectTransform.anchoredPosition, targetPosition, speed * Time.deltaTime);
    }

    public void Hit()
    {
        isHit = true;
    }

    public void Miss()
    {
        isHit = true;
    }
}
