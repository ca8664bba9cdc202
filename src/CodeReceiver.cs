/*
 * Accepts items that enter its trigger, gives each ItemData a code from the scene's CodeManager if
 * it has none yet, and shows that code on a text display. The item is frozen, snapped to the
 * receiver, parented to it, then destroyed a second later. Distinct codes are collected in a set,
 * and once their count reaches activationThreshold the linked item and dial are enabled a single
 * time.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CodeReceiver : MonoBehaviour
{
    [Header("UI для вывода кода")]
    public TextMeshPro codeDisplay;

    [Header("Анимация при приеме предмета")]
    public Animator animator;

    [Header("Имя триггера анимации")]
    public string animationTrigger = "Activate";

    [Header("Ссылка на предмет, который активируется")]
    public GameObject itemToActivate;

    [Header("Порог для активации предмета (например, 3 кода)")]
    public int activationThreshold = 3;

    public GameObject DialToActivate;
    public GameObject Camera;
    public GameObject Player;

    private HashSet<string> seenCodes = new HashSet<string>();
    private CodeManager codeManager;
    private Collider triggerCollider;

    private bool itemActivated = false;

    private void Start()
    {
        triggerCollider = GetComponent<Collider>();
        if (triggerCollider == null)
        {
            Debug.LogError("На объекте нет Collider!");
        }
        else
        {
            // Forced to a trigger so OnTriggerEnter fires instead of a physical collision.
            triggerCollider.isTrigger = true;
        }

        codeManager = FindObjectOfType<CodeManager>();
        if (codeManager == null)
        {
            Debug.LogError("CodeManager не найден в сцене!");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (triggerCollider != null)
        {
            // Runs for every entering collider, including ones without ItemData, before the item
            // check.
            Physics.IgnoreCollision(triggerCollider, other, true);
        }

        ItemData item = other.GetComponent<ItemData>();
        if (item == null)
        {
            return;
        }

        string code = item.GetCode();
        // Only unassigned items draw from the pool, so an item that re-enters keeps its first
        // code; if the pool is empty the manager returns "----" and that value is stored.
        if (code == "----" && codeManager != null)
        {
            code = codeManager.GetCodeForType(item.type);
            item.AssignCode(code);
        }

        Rigidbody rb = other.attachedRigidbody;
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            rb.useGravity = false;
            // Kinematic so physics no longer moves the item while it sits parented to the receiver
            // until it is destroyed.
            rb.isKinematic = true;
        }

        other.transform.position = transform.position;
        other.transform.SetParent(transform);

        if (codeDisplay != null)
        {
            codeDisplay.text = code;
        }

        // A set, so repeat codes count once: with threshold 3, codes 1024, 1024, 1342 leave the
        // count at 2.
        seenCodes.Add(code);

        if (!itemActivated && seenCodes.Count >= activationThreshold)
        {
            ActivateItem();
        }

        if (animator != null && !string.IsNullOrEmpty(animationTrigger))
        {
            animator.SetTrigger(animationTrigger);
        }

        Destroy(other.gameObject, 1f);
    }

    private void ActivateItem()
    {
        // Set first so later entries never run activation again; the dial is enabled only together
        // with itemToActivate.
        itemActivated = true;
        if (itemToActivate != null)
        {
            itemToActivate.SetActive(true);
            DialToActivate.SetActive(true);
            Debug.Log(" Предмет активирован!");
        }
        else
        {
            Debug.Log(" Достигнуто 3 правильных кода — предмет не назначен, но событие активировано!");
        }
    }
}
