using UnityEngine;

/// <summary>
/// Marks an object as an ingredient; CookingPot matches recipes by its name.
/// </summary>
public class Ingredient : MonoBehaviour
{
    public string ingredientName;
}
