// Stands in for the Unity engine: UnityEngine.BoxCollider, meeting others as the sphere around its box.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        internal override float LocalRadius { get { return size.magnitude * 0.5f; } }
    }
}
