/*
 * Each frame casts a ray from the centre of the camera view up to interactionDistance; if the hit
 * collider has a DoorInteractable, the prompt UI is shown and pressing E calls its Interact.
 */
using UnityEngine;

public class DoorPlayerInteraction : MonoBehaviour
{
    public Camera mainCam;
    public float interactionDistance = 10f;
    public GameObject interactionUI;

    private void Update()
    {
        InteractionRay();
    }

    private void InteractionRay()
    {
        Ray ray = mainCam.ViewportPointToRay(Vector3.one / 2f);
    
        bool hitSomething = false;
        if (Physics.Raycast(ray, out RaycastHit hitInfo, interactionDistance))
        {
            DoorInteractable interactable = hitInfo.collider.GetComponent<DoorInteractable>();

            if (interactable != null)
            {
                hitSomething = true;
                if (Input.GetKeyDown(KeyCode.E))
                {
                    interactable.Interact();
                }
            }
        }

        // Set every frame, so the prompt hides as soon as the ray leaves an interactable.
        interactionUI.SetActive(hitSomething);
    }
}
