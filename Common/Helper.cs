using UnityEngine;

namespace Common
{
    /// <summary>
    /// Scene-graph helpers.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Puts child under parent; unless keepWorld, it sits at the parent's origin with no
        /// rotation and scale one.
        /// </summary>
        public static void Bind(Transform parent, GameObject child, bool keepWorld = false)
        {
            child.transform.parent = parent;
            if (keepWorld)
                return;
            child.transform.localPosition = Vector3.zero;
            child.transform.localRotation = Quaternion.identity;
            child.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// The first descendant of root named name, or null.
        /// </summary>
        public static GameObject FindChild(GameObject root, string name)
        {
            for (int i = 0; i < root.transform.childCount; i++)
            {
                GameObject child = root.transform.GetChild(i).gameObject;
                if (child.name == name)
                    return child;
                GameObject found = FindChild(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static void DestroyChildren(GameObject go)
        {
            for (int i = go.transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(go.transform.GetChild(i).gameObject);
            }
        }
    }
}
