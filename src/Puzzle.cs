/*
 * Makes a UI element draggable inside its parent Canvas. When released within snapDistance of the
 * target RectTransform form, it snaps there and stays locked. The three drag handlers share
 * pointerOffset, computed at drag start, so the piece keeps the point where it was grabbed instead
 * of jumping its centre to the cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Puzzle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("Целевая позиция")]
    public RectTransform form;
    [Header("Настройки")]
    public float snapDistance = 25f;

    private RectTransform rectTransform;
    private Canvas canvas;
    private CanvasGroup canvasGroup;

    private bool placed = false;
    private Vector2 pointerOffset;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        if (canvas == null)
        {
            Debug.LogError("PuzzleUI: Canvas не найден в родителях!");
        }

        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        // The pivot is forced to the centre, so localPosition is the piece's centre when it is
        // compared with form.
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (placed) return;

        rectTransform.SetAsLastSibling();

        Vector2 localMousePos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            eventData.position,
            eventData.pressEventCamera,
            out localMousePos);

        // For example, a piece at (100, 50) grabbed at (110, 40) gives an offset of (-10, 10),
        // which OnDrag adds to every later cursor point.
        pointerOffset = (Vector2)rectTransform.localPosition - localMousePos;

        // Raycasts pass through the piece while it is dragged, so targets beneath it can receive
        // events. They are enabled again in OnEndDrag.
        canvasGroup.blocksRaycasts = false;
    }


    public void OnDrag(PointerEventData eventData)
    {
        if (placed) return;

        Vector2 localMousePos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            eventData.position,
            eventData.pressEventCamera,
            out localMousePos);

        rectTransform.localPosition = localMousePos + pointerOffset;
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        if (placed) return;

        canvasGroup.blocksRaycasts = true;

        // The distance is measured between local positions, so it is meaningful when form and the
        // piece share a parent.
        float dist = Vector2.Distance(rectTransform.localPosition, form.localPosition);
        if (dist <= snapDistance)
        {
            rectTransform.localPosition = form.localPosition;

            placed = true;
        }

    }
}
