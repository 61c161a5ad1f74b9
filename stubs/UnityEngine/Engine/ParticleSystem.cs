// Stands in for the Unity engine: UnityEngine.ParticleSystem (Unity 5 members), keeping the values set.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float gravityModifier { get; set; }
    }
}
