// Stands in for the Unity engine: UnityEngine.SphereCollider.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override float LocalRadius { get { return radius; } }
    }
}
