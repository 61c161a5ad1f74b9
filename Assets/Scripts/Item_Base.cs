using UnityEngine;

/// <summary>
/// Common base type for item effect components. It adds no behaviour of its own.
/// </summary>
public class Item_Base : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
}
