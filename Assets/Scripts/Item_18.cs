/*
 * An Item_Base subclass whose own Start and Update bodies are empty.
 */
using UnityEngine;

public class Item_18 : Item_Base
{
    void Start()
    {
    }

    void Update()
    {
    }
}
