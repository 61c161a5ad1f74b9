// Stands in for the NGUI kit: UITable, stacking its active children downwards by their widget
// heights. Setting repositionNow lays them out on the next Update.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;
    public bool repositionNow;

    List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    public void Reposition()
    {
        repositionNow = false;
        float y = 0f;
        foreach (Transform t in GetChildList())
        {
            t.localPosition = new Vector3(padding.x, y - padding.y, t.localPosition.z);
            UIWidget w = t.GetComponent<UIWidget>();
            y -= (w != null ? w.height : 0) + padding.y * 2f;
        }
    }

    void Update()
    {
        if (repositionNow) Reposition();
    }
}
