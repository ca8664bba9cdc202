/*
 * Moves an object between up to five fixed points with the A and D keys, tilting it around Z to an
 * angle tied to each point. HandleInput only picks a neighbour and sets the targets, while
 * MoveToTarget and RotateToTarget step toward them each frame until the position arrives. New
 * input is ignored while a move is in progress.
 */
using UnityEngine;

public class Flying : MonoBehaviour
{
    [Header("Точки перемещения")]
    public Transform[] movePoints = new Transform[5];

    [Header("Настройки движения")]
    public float moveSpeed = 5f;
    public float rotationSpeed = 180f;

    /// <summary>
    /// Starts at index 2, the middle of five points, which maps to a 0° tilt.
    /// </summary>
    private int currentPointIndex = 2;
    private bool isMoving = false;
    private Vector3 targetPosition;
    private Quaternion targetRotation;

    void Start()
    {
        // Skipped if the array is too short or the middle point is unset, leaving the object where
        // it was placed.
        if (movePoints.Length > currentPointIndex && movePoints[currentPointIndex] != null)
        {
            transform.position = movePoints[currentPointIndex].position;
            ApplyRotation();
        }
    }

    void Update()
    {
        HandleInput();
        MoveToTarget();
        RotateToTarget();
    }

    void HandleInput()
    {
        // A key press during a move is dropped, not queued.
        if (isMoving) return;

        if (Input.GetKeyDown(KeyCode.A) && currentPointIndex > 0)
        {
            currentPointIndex--;
            StartMovement();
        }
        else if (Input.GetKeyDown(KeyCode.D) && currentPointIndex < movePoints.Length - 1)
        {
            currentPointIndex++;
            StartMovement();
        }
    }

    void StartMovement()
    {
        if (movePoints[currentPointIndex] != null)
        {
            targetPosition = movePoints[currentPointIndex].position;
            SetTargetRotation();
            isMoving = true;
        }
    }

    /// <summary>
    /// Maps index to Z angle in 45° steps, from -90° at 0 to +90° at 4; any other index gets 0°.
    /// GetRotationAngleForPoint holds the same table for gizmos, so both must change together.
    /// </summary>
    void SetTargetRotation()
    {
        switch (currentPointIndex)
        {
            case 0:
                targetRotation = Quaternion.Euler(0, 0, -90f);
                break;
            case 1:
                targetRotation = Quaternion.Euler(0, 0, -45f);
                break;
            case 2:
                targetRotation = Quaternion.Euler(0, 0, 0f);
                break;
            case 3:
                targetRotation = Quaternion.Euler(0, 0, 45f);
                break;
            case 4:
                targetRotation = Quaternion.Euler(0, 0, 90f);
                break;
            default:
                targetRotation = Quaternion.Euler(0, 0, 0f);
                break;
        }
    }

    void ApplyRotation()
    {
        SetTargetRotation();
        transform.rotation = targetRotation;
    }

    void MoveToTarget()
    {
        if (!isMoving) return;

        transform.position = Vector3.MoveTowards(
            transform.position,
            targetPosition,
            moveSpeed * Time.deltaTime
        );

        // Snaps when within 0.01 units so floating-point error cannot leave the move unfinished.
        if (Vector3.Distance(transform.position, targetPosition) < 0.01f)
        {
            transform.position = targetPosition;
            isMoving = false;
        }
    }

    void RotateToTarget()
    {
        // Rotation only advances while moving, so it must finish before the position arrives: at
        // 180°/s a 45° turn takes 0.25 s, while a 2-unit hop at speed 5 takes 0.4 s.
        if (!isMoving) return;

        transform.rotation = Quaternion.RotateTowards(
            transform.rotation,
            targetRotation,
            rotationSpeed * Time.deltaTime
        );
    }

    void OnDrawGizmosSelected()
    {
        if (movePoints == null) return;

        Gizmos.color = Color.yellow;
        for (int i = 0; i < movePoints.Length; i++)
        {
            if (movePoints[i] != null)
            {
                Gizmos.DrawSphere(movePoints[i].position, 0.2f);

                float angle = GetRotationAngleForPoint(i);
                Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector3.up * 0.8f;
                // Marks the current point green; arrows show each point's tilt and white lines
                // join neighbouring points.
                Gizmos.color = i == currentPointIndex ? Color.green : Color.yellow;
                Gizmos.DrawLine(movePoints[i].position, movePoints[i].position + direction);

                Vector3 arrowPos = movePoints[i].position + direction;
                Vector3 right = Quaternion.Euler(0, 0, angle + 150f) * Vector3.up * 0.2f;
                Vector3 left = Quaternion.Euler(0, 0, angle - 150f) * Vector3.up * 0.2f;
                Gizmos.DrawLine(arrowPos, arrowPos + right);
                Gizmos.DrawLine(arrowPos, arrowPos + left);

                if (i < movePoints.Length - 1 && movePoints[i + 1] != null)
                {
                    Gizmos.color = Color.white;
                    Gizmos.DrawLine(movePoints[i].position, movePoints[i + 1].position);
                }
            }
        }
    }

    float GetRotationAngleForPoint(int pointIndex)
    {
        switch (pointIndex)
        {
            case 0: return -90f;
            case 1: return -45f;
            case 2: return 0f;
            case 3: return 45f;
            case 4: return 90f;
            default: return 0f;
        }
    }

    public string GetCurrentPositionInfo()
    {
        // eulerAngles.z is reported in 0–360, so a -45° tilt reads as 315°.
        return $"Точка: {currentPointIndex}, Поворот: {transform.rotation.eulerAngles.z}°";
    }

    /// <summary>
    /// Instant jump with no animation; invalid or unset indices are ignored, and any move in
    /// progress is cancelled.
    /// </summary>
    public void SetPosition(int pointIndex)
    {
        if (pointIndex >= 0 && pointIndex < movePoints.Length && movePoints[pointIndex] != null)
        {
            currentPointIndex = pointIndex;
            transform.position = movePoints[pointIndex].position;
            ApplyRotation();
            isMoving = false;
        }
    }
}
