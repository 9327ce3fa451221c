using UnityEngine;

/// <summary>
/// Has no behaviour of its own; lava deaths are handled by the turtle's collision check on the Lava
/// tag.
/// </summary>
public class LavaDeath : MonoBehaviour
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
