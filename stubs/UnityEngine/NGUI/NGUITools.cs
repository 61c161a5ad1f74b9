// Stands in for the NGUI kit: NGUITools, the helpers the screens use to fill and empty lists.
using UnityEngine;

public static class NGUITools
{
    /// <summary>An instance of prefab (an empty object when there is none) placed under parent,
    /// keeping the prefab's local position, rotation and scale, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>Takes every child off t at once and destroys it at the end of the frame.</summary>
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0)
        {
            Transform child = t.GetChild(0);
            child.SetParent(null, false);
            Object.Destroy(child.gameObject);
        }
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}
