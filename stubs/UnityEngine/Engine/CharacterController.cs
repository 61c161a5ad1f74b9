// Stands in for the Unity engine: UnityEngine.CharacterController, moving its object without collisions.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override float LocalRadius { get { return Mathf.Max(radius, height * 0.5f); } }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }
    }
}
