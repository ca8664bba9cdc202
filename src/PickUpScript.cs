/*
 * Lets the player pick up, carry, rotate, drop and throw rigidbodies tagged CanPickUp, with this
 * object's transform as the ray origin and aim direction. Update reads input each frame: with
 * empty hands E casts forward and picks up, while holding E drops and the left mouse button
 * throws. A held object is made kinematic, parented to holdPos, moved to the holdLayer layer and
 * set to ignore the player collider, and DropObject and ThrowObject undo these steps. StopClipping
 * runs before each release, and canDrop, cleared while R rotates the object, blocks both kinds of
 * release.
 */
using UnityEngine;

public class PickUpScript : MonoBehaviour
{
    public GameObject player;
    public float throwForce = 500f;
    public float pickUpRange = 5f;
    /// <summary>
    /// Scales raw mouse axis values into degrees of rotation per frame in RotateObject.
    /// </summary>
    private float rotationSensitivity = 1f;
    public Transform holdPos;
    private GameObject heldObj;
    private Rigidbody heldObjRb;
    /// <summary>
    /// Written by RotateObject every frame while holding. It is false while R is down, so E and the
    /// mouse cannot release an object in the middle of a rotation.
    /// </summary>
    private bool canDrop = true;
    /// <summary>
    /// Index of the layer named holdLayer, looked up once in Start. NameToLayer returns -1 if no
    /// such layer exists.
    /// </summary>
    private int LayerNumber;

    void Start()
    {
        LayerNumber = LayerMask.NameToLayer("holdLayer");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (heldObj == null)
            {
                // RaycastAll does not return hits sorted by distance, so they are sorted: the
                // nearest CanPickUp hit is taken, and a solid collider in front of it blocks it.
                var hits = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.forward), pickUpRange);
                System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
                foreach (var hit in hits)
                {
                    // Trigger volumes tagged Trigger are skipped, so the ray passes through them.
                    if (hit.collider.isTrigger && hit.collider.CompareTag("Trigger")) continue;
                    if (hit.transform.CompareTag("CanPickUp"))
                    {
                        PickUpObject(hit.transform.gameObject);
                        break;
                    }
                    if (!hit.collider.isTrigger) break;
                }
            }
            else
            {
                // While R is held the press is ignored, not queued, so E must be pressed again
                // after releasing R.
                if (canDrop)
                {
                    StopClipping();
                    DropObject();
                }
            }
        }

        if (heldObj != null)
        {
            MoveObject();
            RotateObject();

            if (Input.GetKeyDown(KeyCode.Mouse0) && canDrop == true)
            {
                StopClipping();
                ThrowObject();
            }
        }

    }
    void PickUpObject(GameObject pickUpObj)
    {
        // A tagged object without a Rigidbody is ignored and heldObj stays null, so the next E
        // press searches again.
        if (pickUpObj.GetComponent<Rigidbody>())
        {
            heldObj = pickUpObj;
            heldObjRb = pickUpObj.GetComponent<Rigidbody>();
            // Kinematic so physics does not pull the object away while MoveObject sets its
            // position every frame.
            heldObjRb.isKinematic = true;
            heldObjRb.transform.parent = holdPos.transform;
            heldObj.layer = LayerNumber;
            // Needs colliders on both the held object and the player. The ignore is reset in
            // DropObject and ThrowObject.
            Physics.IgnoreCollision(heldObj.GetComponent<Collider>(), player.GetComponent<Collider>(), true);
        }
    }

    void DropObject()
    {
        // The first CodeReceiver found in the scene, if there is one, stops colliding with the
        // dropped object. Unlike the player ignore, this one is not reset here.
        CodeReceiver receiver = FindObjectOfType<CodeReceiver>();
        if (receiver != null)
        {
            Physics.IgnoreCollision(heldObj.GetComponent<Collider>(), receiver.GetComponent<Collider>(), true);
        }

        // The player collision ignore set at pickup is cleared on drop, as on throw.
        Physics.IgnoreCollision(heldObj.GetComponent<Collider>(), player.GetComponent<Collider>(), false);
        // Layer 0 is Unity's Default layer.
        heldObj.layer = 0;
        heldObjRb.isKinematic = false;
        heldObj.transform.parent = null;
        heldObj = null;
    }
    void MoveObject()
    {
        // Only the position is copied, so the rotation applied by RotateObject is kept.
        heldObj.transform.position = holdPos.transform.position;
    }

    void RotateObject()
    {
        if (Input.GetKey(KeyCode.R))
        {   
            canDrop = false;
            float XaxisRotation = Input.GetAxis("Mouse X") * rotationSensitivity;
            float YaxisRotation = Input.GetAxis("Mouse Y") * rotationSensitivity;
            // Rotate defaults to Space.Self, so these are the object's own down and right axes.
            // For example, a Mouse X of 2 at sensitivity 1 turns it 2 degrees.
            heldObj.transform.Rotate(Vector3.down, XaxisRotation);
            heldObj.transform.Rotate(Vector3.right, YaxisRotation);
        }
        else
        {
            canDrop = true;
        }
    }
    void ThrowObject()
    {
        Physics.IgnoreCollision(heldObj.GetComponent<Collider>(), player.GetComponent<Collider>(), false);
        heldObj.layer = 0;
        heldObjRb.isKinematic = false;
        heldObj.transform.parent = null;
        // The direction matches the pickup ray. With the default ForceMode.Force, one call adds
        // throwForce × fixed timestep ÷ mass of velocity. For example, 500 × 0.02 ÷ 1 gives 10
        // units per second for a 1 kg body.
        heldObjRb.AddForce(transform.forward * throwForce);
        heldObj = null;
    }

    void StopClipping()
    {
        // The current camera-to-object distance, so only colliders nearer than the object count.
        var clipRange = Vector3.Distance(heldObj.transform.position, transform.position);
        // The mask excludes holdLayer, where the held object sits, as well as Ignore Raycast and
        // the layer named trigger.
        int layerMask = ~LayerMask.GetMask("holdLayer", "Ignore Raycast", "trigger");
        var hits = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.forward), clipRange, layerMask);
        // The held object is masked out, so any hit means something lies between camera and
        // object, and it is pulled to half a unit below the camera.
        if (hits.Length > 0)
        {

            heldObj.transform.position = transform.position + new Vector3(0.0f, -0.5f, 0.0f);
        }
    }
}
