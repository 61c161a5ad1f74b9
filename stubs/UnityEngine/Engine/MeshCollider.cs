// Stands in for the Unity engine: UnityEngine.MeshCollider; with no mesh written it meets others as a unit sphere.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
    }
}
