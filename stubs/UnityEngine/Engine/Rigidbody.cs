// Stands in for the Unity engine: UnityEngine.Rigidbody, keeping the values set.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool freezeRotation { get; set; }
    }
}
