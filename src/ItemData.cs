/*
 * Holds an item's type (1 to 5, the CodeManager pool keys) and a code that reads "----" until
 * assigned.
 */
using UnityEngine;

public class ItemData : MonoBehaviour
{
    [Header("Тип объекта (1–5)")]
    [Range(1, 5)]
    public int type;

    private string code;
    private bool codeAssigned = false;

    public void AssignCode(string newCode)
    {
        code = newCode;
        codeAssigned = true;
    }

    public string GetCode()
    {
        return codeAssigned ? code : "----";
    }
}
