using UnityEngine;

/// <summary>
/// Keeps the two level checks: CookingCheck sets the first, BubbleCheck the second.
/// </summary>
public class GlobalCheckManager : MonoBehaviour
{
    public static GlobalCheckManager Instance { get; private set; }

    public bool check1;
    public bool check2;

    private void Awake()
    {
        Instance = this;
    }

    public void SetCheck1()
    {
        check1 = true;
    }

    public void SetCheck2()
    {
        check2 = true;
    }
}
