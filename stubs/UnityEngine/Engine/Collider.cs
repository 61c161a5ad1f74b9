// Stands in for the Unity engine: UnityEngine.Collider. Colliders meet as spheres from their bounds
// (see Physics); nothing else of a physics engine is kept.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>Radius of the sphere this collider stands for, before the object's scale.</summary>
        internal virtual float LocalRadius { get { return 0.5f; } }

        internal Vector3 Center { get { return transform.position; } }

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return LocalRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }
}
