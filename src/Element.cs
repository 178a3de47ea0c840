using UnityEngine;

/// <summary>
/// Has no behaviour in Start or Update.
/// </summary>
public class Element : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
