/*
 * Runs a four-lane rhythm game on a UI canvas. Notes spawn at spawnPoint and travel toward four
 * targets laid out on an arc, and they are judged when the lane key (A, D, Left or Right) is
 * pressed. Each lane keeps a queue of live notes in spawn order. OnKeyPressed judges the front
 * note, and UpdateNotes counts notes near their target as misses. Score, combo and accuracy are
 * shared state changed by HitNote and the miss paths, and shown by UpdateUI and ShowJudgment.
 * Start lays out the arc before SpawnNotesTestPattern begins spawning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class R_GameManager : MonoBehaviour
{
    [Header("UI Elements")]
    public RectTransform[] laneParents;
    public GameObject notePrefab;
    public GameObject hitEffectPrefab;
    public RectTransform spawnPoint;
    public RectTransform[] targetPoints;
    public Image[] keyImages;
    public Text[] keyLabels;
    public Color[] keyColors;

    [Header("Semicircle Settings")]
    public float radius = 300f;
    public float startAngle = -90f;
    public float endAngle = 90f;

    [Header("Game Settings")]
    public float noteSpeed = 1000f;
    public float perfectThreshold = 0.05f;
    public float goodThreshold = 0.1f;
    public float missThreshold = 0.2f;

    [Header("Score UI")]
    public Text scoreText;
    public Text comboText;
    public Text accuracyText;
    public Text judgmentText;
    public GameObject judgmentParent;

    [Header("Judgment Colors")]
    public Color perfectColor = Color.yellow;
    public Color goodColor = Color.green;
    public Color missColor = Color.red;

    private KeyCode[] laneKeys = { KeyCode.A, KeyCode.D, KeyCode.LeftArrow, KeyCode.RightArrow };
    private string[] keyNames = { "A", "D", "←", "→" };
    private Queue<Note>[] noteQueues = new Queue<Note>[4];
    private float[] laneKeyCooldown = new float[4];
    private int score = 0;
    private int combo = 0;
    private int totalNotes = 0;
    private int hitNotes = 0;
    private float totalAccuracy = 0f;
    private Vector2[] laneDirections;

    public static R_GameManager Instance { get; private set; }

    /// <summary>
    /// The first instance to reach Awake claims Instance. Later instances destroy their GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        for (int i = 0; i < 4; i++)
        {
            noteQueues[i] = new Queue<Note>();
        }

        laneDirections = new Vector2[4];
    }

    void Start()
    {
        SetupSemicircle();
        SetupKeyLabels();
        StartCoroutine(SpawnNotesTestPattern());
        UpdateUI();
        judgmentParent.SetActive(false);
    }

    void SetupSemicircle()
    {
        for (int i = 0; i < 4; i++)
        {
            // i / 3 spreads the four lanes evenly from startAngle to endAngle. With -90 and 90 the
            // angles are -90, -30, 30 and 90.
            float angle = Mathf.Lerp(startAngle, endAngle, (float)i / 3);
            float radians = angle * Mathf.Deg2Rad;
            // A point on a circle of the given radius. For example, 30° with radius 300 gives
            // about (259.8, 150).
            Vector2 position = new Vector2(
               Mathf.Cos(radians) * radius,
                Mathf.Sin(radians) * radius
            );
            if (targetPoints[i] != null)
            {
                targetPoints[i].anchoredPosition = position;
                // Set only when the target exists. CreateHitEffect uses it to orient effects.
                laneDirections[i] = (position - spawnPoint.anchoredPosition).normalized;
            }

            if (laneParents[i] != null)
            {
                float arrowAngle = angle + 90f;
                laneParents[i].rotation = Quaternion.Euler(0, 0, arrowAngle);
            }
        }
    }

    void SetupKeyLabels()
    {
        for (int i = 0; i < 4; i++)
        {
            if (keyLabels[i] != null)
            {
                keyLabels[i].text = keyNames[i];
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < 4; i++)
        {
            laneKeyCooldown[i] -= Time.deltaTime;

            if (Input.GetKeyDown(laneKeys[i]))
            {
                OnKeyPressed(i);
                AnimateKeyPress(i);
            }
        }

        UpdateNotes();
    }

    void OnKeyPressed(int laneIndex)
    {
        if (noteQueues[laneIndex].Count > 0)
        {
            Note closestNote = noteQueues[laneIndex].Peek();
            // Timing is derived from distance. For example, a note 40 units from the target at
            // noteSpeed 1000 is 0.04 s away, which is inside the 0.05 perfect window.
            float distance = Vector2.Distance(closestNote.rectTransform.anchoredPosition, targetPoints[laneIndex].anchoredPosition);
            float timeDifference = distance / noteSpeed;

            if (timeDifference <= perfectThreshold)
            {
                HitNote(closestNote, "PERFECT", perfectColor, 100);
            }
            else if (timeDifference <= goodThreshold)
            {
                HitNote(closestNote, "GOOD", goodColor, 50);
            }
            else if (timeDifference <= missThreshold)
            {
                HitNote(closestNote, "MISS", missColor, 0);
                // HitNote has already incremented combo, so this reset is what leaves a MISS at
                // zero.
                combo = 0;
            }

            // Runs for every press on a lane that has a note, including a press outside all three
            // windows, which leaves the note queued and scores nothing.
            CreateHitEffect(laneIndex, closestNote.rectTransform.anchoredPosition);
        }
        else
        {
            // Pressing a lane with no notes breaks the combo.
            combo = 0;
            ShowJudgment("MISS", missColor);
        }

        UpdateUI();
    }

    void HitNote(Note note, string judgment, Color color, int points)
    {
        note.Hit();
        noteQueues[note.laneIndex].Dequeue();
        Destroy(note.gameObject);

        // The multiplier uses combo before the increment and grows by one every ten. For example,
        // a PERFECT at combo 23 scores 100 × (1 + 2) = 300.
        score += points * (1 + combo / 10);
        combo++;
        totalNotes++;

        // A PERFECT adds 1 and a GOOD adds 0.5 to accuracy, while a MISS only adds to totalNotes.
        // One of each gives (1 + 0.5) / 3 = 50%.
        if (points > 0)
        {
            hitNotes++;
            totalAccuracy += points / 100f;
        }

        ShowJudgment(judgment, color);
    }

    void ShowJudgment(string text, Color color)
    {
        judgmentText.text = text;
        judgmentText.color = color;
        judgmentParent.SetActive(true);

        // The string-based Stop and Start restart the 0.5 s hide timer, so the newest judgment
        // stays up for the full time.
        StopCoroutine("HideJudgment");
        StartCoroutine("HideJudgment");
    }

    IEnumerator HideJudgment()
    {
        yield return new WaitForSeconds(0.5f);
        judgmentParent.SetActive(false);
    }

    void AnimateKeyPress(int laneIndex)
    {
        StartCoroutine(KeyPressAnimation(laneIndex));
    }

    IEnumerator KeyPressAnimation(int laneIndex)
    {
        RectTransform keyRect = keyImages[laneIndex].rectTransform;
        Vector3 originalScale = keyRect.localScale;
        Color originalColor = keyImages[laneIndex].color;

        keyRect.localScale = originalScale * 0.7f;
        keyImages[laneIndex].color = Color.white;

        float duration = 0.2f;
        float elapsed = 0f;

        // Eases back from 70% scale and white to the captured values over 0.2 s. The assignments
        // after the loop clear any overshoot from a progress value above 1.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float progress = elapsed / duration;

            keyImages[laneIndex].color = Color.Lerp(Color.white, originalColor, progress);
            keyRect.localScale = Vector3.Lerp(originalScale * 0.7f, originalScale, progress);

            yield return null;
        }

        keyImages[laneIndex].color = originalColor;
        keyRect.localScale = originalScale;
    }

    void CreateHitEffect(int laneIndex, Vector2 position)
    {
        GameObject effect = Instantiate(hitEffectPrefab, laneParents[laneIndex]);
        RectTransform effectRect = effect.GetComponent<RectTransform>();
        effectRect.anchoredPosition = position;

        // Subtracting 90 turns the effect's up axis to point along the lane direction.
        float angle = Mathf.Atan2(laneDirections[laneIndex].y, laneDirections[laneIndex].x) * Mathf.Rad2Deg;
        effectRect.rotation = Quaternion.Euler(0, 0, angle - 90);
    }

    void UpdateNotes()
    {
        for (int i = 0; i < 4; i++)
        {
            foreach (var note in noteQueues[i])
            {
                if (note == null || note.isHit) continue;

                float distance = Vector2.Distance(note.rectTransform.anchoredPosition, targetPoints[i].anchoredPosition);
                // A note within 30 units of its target counts as a miss. At noteSpeed 1000 that is
                // 0.03 s before arrival.
                if (distance < 30f && !note.isHit)
                {
                    note.Miss();
                    noteQueues[i].Dequeue();
                    Destroy(note.gameObject);
                    combo = 0;
                    totalNotes++;
                    ShowJudgment("MISS", missColor);
                    UpdateUI();
                    // The queue was just changed by Dequeue, and enumerating it further would
                    // throw, so the loop must stop here. As a result, at most one note per lane is
                    // missed per frame.
                    break;
                }
            }
        }
    }

    void UpdateUI()
    {
        scoreText.text = string.Format("Score: {0}", score);
        comboText.text = string.Format("Combo: {0}", combo);

        // The accuracy text stays unchanged until the first note is judged, which avoids a 0 / 0.
        if (totalNotes > 0)
        {
            float accuracyPercent = (totalAccuracy / totalNotes) * 100f;
            accuracyText.text = string.Format("Accuracy: {0:F1}%", accuracyPercent);
        }
    }

    IEnumerator SpawnNotesTestPattern()
    {
        // A fixed test sequence: one note per lane half a second apart, then eight notes on random
        // lanes every 0.25 s.
        yield return new WaitForSeconds(1f);

        SpawnNote(0);
        yield return new WaitForSeconds(0.5f);
        SpawnNote(1);
        yield return new WaitForSeconds(0.5f);
        SpawnNote(2);
        yield return new WaitForSeconds(0.5f);
        SpawnNote(3);
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 8; i++)
        {
            int randomLane = Random.Range(0, 4);
            SpawnNote(randomLane);
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void SpawnNote(int laneIndex)
    {
        // Lanes outside 0 to 3 are ignored, since only four queues exist.
        if (laneIndex < 0 || laneIndex >= 4) return;

        GameObject noteObj = Instantiate(notePrefab, spawnPoint);
        Note note = noteObj.GetComponent<Note>();
        Vector2 start = spawnPoint.anchoredPosition;
        note.Initialize(laneIndex, start, targetPoints[laneIndex].anchoredPosition, noteSpeed);
        // Notes are enqueued in spawn order, so the oldest note stays at the front for judging.
        noteQueues[laneIndex].Enqueue(note);
    }

    void OnDrawGizmos()
    {
        // Debug.DrawLine draws only while the game is playing. keyColors needs four entries.
        if (Application.isPlaying && targetPoints != null)
        {
            for (int i = 0; i < 4; i++)
            {
                if (targetPoints[i] != null)
                {
                    Vector3 worldPos = targetPoints[i].TransformPoint(Vector3.zero);
                    Debug.DrawLine(spawnPoint.position, worldPos, keyColors[i]);
                }
            }
        }
    }
}
