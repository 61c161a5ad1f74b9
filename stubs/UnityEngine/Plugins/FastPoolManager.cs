// Stands in for the Fast Pool asset: the manager that makes pools.
using UnityEngine;

public static class FastPoolManager
{
    /// <summary>A pool of prefab, holding preloadCount inactive instances when warmOnLoad is set;
    /// a capacity of 0 keeps any number.</summary>
    public static FastPool CreatePool(GameObject prefab, bool warmOnLoad, int preloadCount, int capacity)
    {
        return new FastPool(prefab, warmOnLoad, preloadCount, capacity);
    }
}
