// Stands in for the Unity engine: UnityEngine.CapsuleCollider, meeting others as the sphere around it.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override float LocalRadius { get { return Mathf.Max(radius, height * 0.5f); } }
    }
}
