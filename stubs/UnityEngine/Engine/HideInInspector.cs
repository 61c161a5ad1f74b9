// Stands in for the Unity engine: UnityEngine.HideInInspector, an editor-only mark.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
