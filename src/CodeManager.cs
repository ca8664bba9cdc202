/*
 * Hands out code strings per item type from fixed pools for types 1 to 5, giving each code once in
 * list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CodeManager : MonoBehaviour
{
    private Dictionary<int, List<string>> codesByType = new Dictionary<int, List<string>>();
    void Awake()
    {
        codesByType[1] = new List<string> { "1024", "1342", "1589" };
        codesByType[2] = new List<string> { "2048", "2369", "2591" };
        codesByType[3] = new List<string> { "3051", "3288", "3975" };
        codesByType[4] = new List<string> { "4102", "4264", "4983" };
        codesByType[5] = new List<string> { "5019", "5281", "5637" };
    }

    /// <summary>
    /// Pops the first remaining code: type 2 yields "2048", then "2369", then "2591", then "----".
    /// "----" also comes back for any unknown type and equals the unassigned value from
    /// ItemData.GetCode.
    /// </summary>
    public string GetCodeForType(int type)
    {
        if (!codesByType.ContainsKey(type) || codesByType[type].Count == 0)
        {
            Debug.LogWarning($" Нет доступных кодов для типа {type}");
            return "----";
        }

        string result = codesByType[type][0];
        codesByType[type].RemoveAt(0);
        return result;
    }
}
