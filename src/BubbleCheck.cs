using UnityEngine;

public class BubbleCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider entering sets the second global check.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        GlobalCheckManager.Instance.SetCheck2();
    }

}
