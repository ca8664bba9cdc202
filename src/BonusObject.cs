/*
 * Empty marker component that declares no fields or methods and adds no behaviour.
 */
using UnityEngine;

public class BonusObject : MonoBehaviour
{

}
