using UnityEngine;

public class SpecialRole : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {        
        if (IsInvoking("HideAndShow") == false)
        {
            InvokeRepeating("HideAndShow", 3.33f, 3.33f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HideAndShow()
    {
        // Toggling the object every 3.33 s fires OnDisable and OnEnable on its components. Start
        // does not run again.
        gameObject.SetActive(false);
        gameObject.SetActive(true);        
    }
}
