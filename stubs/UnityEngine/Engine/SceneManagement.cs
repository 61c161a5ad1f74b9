// Stands in for the Unity engine: the UnityEngine.SceneManagement namespace, named only in a using line.
namespace UnityEngine.SceneManagement
{
}
