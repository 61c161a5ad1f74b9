// Stands in for the Unity engine: UnityEngine.SerializeField, a private field kept in scenes and prefabs.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
