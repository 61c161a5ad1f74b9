// Stands in for the Unity engine: UnityEngine.ParticleAnimator (legacy particles), keeping the values set.
namespace UnityEngine
{
    public class ParticleAnimator : Component
    {
        public Vector3 force { get; set; }
        public Vector3 rndForce { get; set; }
    }
}
