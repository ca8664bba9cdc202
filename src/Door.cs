/*
 * Door that flips between open and closed on each interaction, keeping the animator's IsOpen bool
 * equal to its IsOpen field.
 */
using UnityEngine;

public class Door : MonoBehaviour, DoorInteractable
{
    public Animator m_Animator;
    public bool IsOpen;
    // Start is called before the first frame update
    void Start()
    {
        // Only the open case is pushed at start; a door that starts closed leaves the animator
        // parameter as it begins.
        if (IsOpen)
        {
            m_Animator.SetBool("IsOpen", true);
        }
    
    }

    public void Interact()
    {
        IsOpen = !IsOpen;
        if (IsOpen)
        {
            m_Animator.SetBool("IsOpen", true);
        }
        else
        {
            m_Animator.SetBool("IsOpen", false);
        }
    }

}
