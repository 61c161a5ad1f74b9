// Stands in for the Fast Pool asset: a pool of instances of one prefab. FastDestroy deactivates an
// object and keeps it; FastInstantiate reuses a kept one before making a new one.
using System.Collections.Generic;
using UnityEngine;

public class FastPool
{
    public PoolItemNotificationType NotificationType = PoolItemNotificationType.None;

    GameObject mPrefab;
    int mCapacity;
    Stack<GameObject> mCache = new Stack<GameObject>();

    internal FastPool(GameObject prefab, bool warmOnLoad, int preloadCount, int capacity)
    {
        mPrefab = prefab;
        mCapacity = capacity;
        for (int i = 0; warmOnLoad && i < preloadCount; i++)
        {
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.SetActive(false);
            mCache.Push(go);
        }
    }

    public GameObject FastInstantiate(Transform parent)
    {
        GameObject go = Take();
        go.transform.SetParent(parent, false);
        go.transform.localPosition = mPrefab.transform.localPosition;
        go.transform.localRotation = mPrefab.transform.localRotation;
        return Activate(go);
    }

    public GameObject FastInstantiate(Vector3 position, Quaternion rotation, Transform parent)
    {
        GameObject go = Take();
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        go.transform.rotation = rotation;
        return Activate(go);
    }

    /// <summary>Puts the object back in the pool (destroys it if the pool is full).</summary>
    public void FastDestroy(GameObject go)
    {
        if (go == null) return;
        Notify(go, "OnFastDestroy");
        if (mCapacity > 0 && mCache.Count >= mCapacity)
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        mCache.Push(go);
    }

    GameObject Take()
    {
        while (mCache.Count > 0)
        {
            GameObject go = mCache.Pop();
            if (go != null) return go;
        }
        return (GameObject)Object.Instantiate(mPrefab);
    }

    GameObject Activate(GameObject go)
    {
        go.SetActive(true);
        Notify(go, "OnFastInstantiate");
        return go;
    }

    void Notify(GameObject go, string message)
    {
        if (NotificationType == PoolItemNotificationType.SendMessage)
            go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
    }
}
