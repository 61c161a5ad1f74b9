// Stands in for the Unity engine: UnityEngine.ParticleEmitter (legacy particles), keeping the values set.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public float minSize { get; set; }
        public float maxSize { get; set; }
        public Vector3 worldVelocity { get; set; }
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
    }
}
