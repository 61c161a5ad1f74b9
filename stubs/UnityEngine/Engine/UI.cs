// Stands in for the Unity engine: the UnityEngine.UI namespace, named only in using lines.
namespace UnityEngine.UI
{
}
