/*
 * When E is pressed while a Player-tagged collider is inside this object's trigger, plant is
 * deactivated and plod activated. canChange, set by the two trigger callbacks, gates the key.
 */
using UnityEngine;

public class Plant : MonoBehaviour
{    
    public GameObject plant;
    public GameObject plod;
    bool canChange;
    void Start()
    {

    }
    void Update()
    {
        if(canChange == true && Input.GetKeyDown(KeyCode.E))
        {
            plant.SetActive(false);
            plod.SetActive(true);
        }
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            canChange = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            canChange = false;
        }
    }
}
