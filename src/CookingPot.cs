/*
 * Tracks which ingredients are currently inside the pot's trigger and, after each entry, compares
 * them to a list of recipes. A recipe matches only when the pot holds exactly its ingredients by
 * name, counting repeats. The first match is cooked: the ingredients are destroyed, the dish panel
 * is shown, and the portal and dial are enabled, which happens at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class CookingPot : MonoBehaviour
{
    /// <summary>
    /// isCooked is set once the recipe is made, after which CheckRecipes skips it.
    /// </summary>
    [System.Serializable]
    public class DishRecipe
    {
        public string dishName;
        public List<string> requiredIngredients;
        public GameObject dishUIPanel;
        public bool isCooked = false;
    }

    public List<DishRecipe> recipes = new List<DishRecipe>();
    public GameObject Portal;
    public GameObject Dial;
    private List<Ingredient> currentIngredients = new List<Ingredient>();

    private void OnTriggerEnter(Collider other)
    {
        Ingredient ingredient = other.GetComponent<Ingredient>();
        if (ingredient != null)
        {
            // Guards against adding the same ingredient twice if it triggers more than once
            // without leaving.
            if (!currentIngredients.Contains(ingredient))
            {
                currentIngredients.Add(ingredient);
                Debug.Log("Добавлен ингредиент: " + ingredient.ingredientName);
            }

            CheckRecipes();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Ingredient ingredient = other.GetComponent<Ingredient>();
        if (ingredient != null)
        {
            currentIngredients.Remove(ingredient);
            Debug.Log("Ингредиент удалён: " + ingredient.ingredientName);
        }
    }

    private void CheckRecipes()
    {
        Debug.Log($"Проверка рецептов. Сейчас ингредиентов: {currentIngredients.Count}");

        foreach (var recipe in recipes)
        {
            if (recipe.isCooked)
                continue;

            // Exact count first: with Tomato, Tomato, Onion in the pot, a recipe {Tomato, Onion}
            // is skipped because 3 differs from 2, even though both names are present.
            if (recipe.requiredIngredients.Count != currentIngredients.Count)
                continue;

            // A fresh name list is built for each recipe because the matching loop removes names
            // from it.
            List<string> currentNames = new List<string>();
            foreach (var ing in currentIngredients)
            {
                currentNames.Add(ing.ingredientName);
            }

            bool matches = true;
            foreach (string requiredName in recipe.requiredIngredients)
            {
                // Each required name uses up one ingredient, so required {A,A} needs two A in the pot.
                if (!currentNames.Remove(requiredName))
                {
                    matches = false;
                    break;
                }
            }

            if (matches)
            {
                Debug.Log("Приготовлено блюдо: " + recipe.dishName);
                CookDish(recipe);
                // Stops after the first cooked dish; the pot is emptied, so later recipes have
                // nothing left to match.
                return;
            }
            else
            {
                Debug.Log("Комбинация не подошла для блюда " + recipe.dishName);
            }
        }
    }

    private void CookDish(DishRecipe recipe)
    {
        recipe.isCooked = true;

        foreach (var ingredient in currentIngredients)
        {
            if (ingredient != null)
            {
                Destroy(ingredient.gameObject);
            }
        }

        // Cleared here so the destroyed ingredients are never matched again.
        currentIngredients.Clear();

        if (recipe.dishUIPanel != null)
        {
            recipe.dishUIPanel.SetActive(true);
            Debug.Log($"Панель блюда {recipe.dishName} активирована");
        }

        OpenPortalIfAnyDishCooked();
    }

    /// <summary>
    /// Guards OpenPortalIfAnyDishCooked so the portal and dial are enabled only once.
    /// </summary>
    private bool portalOpened = false;

    private void OpenPortalIfAnyDishCooked()
    {
        if (portalOpened)
        {
            return;
        }

        foreach (var recipe in recipes)
        {
            if (recipe.isCooked)
            {
                Debug.Log("Хотя бы одно блюдо готово — портал открыт!");

                if (Portal != null)
                {
                    Portal.SetActive(true);
                }
                if (Dial != null)
                {
                    Dial.SetActive(true);
                }

                portalOpened = true;
                return;
            }
        }
    }
}
