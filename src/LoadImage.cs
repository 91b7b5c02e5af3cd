using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component; its Start does nothing.
/// </summary>
public class LoadImage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
