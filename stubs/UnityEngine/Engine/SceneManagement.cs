// Stands in for the Unity engine: the UnityEngine.SceneManagement namespace, named only in a using line.
// A namespace exists in a built library only through a type, hence the empty internal class.
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMark
    {
    }
}
