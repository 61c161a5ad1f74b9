// Stands in for the Unity engine: UnityEngine.AnimationState, keeping the values set.
namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; set; }
        public float speed { get; set; } = 1f;
    }
}
