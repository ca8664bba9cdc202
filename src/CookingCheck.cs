using UnityEngine;

public class CookingCheck : MonoBehaviour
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
    /// Any collider entering sets the first global check.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        GlobalCheckManager.Instance.SetCheck1();
    }

}
