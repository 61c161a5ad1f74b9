// Stands in for the Unity engine: the UnityEngine.UI namespace, named only in using lines.
// A namespace exists in a built library only through a type, hence the empty internal class.
namespace UnityEngine.UI
{
    internal static class NamespaceMark
    {
    }
}
