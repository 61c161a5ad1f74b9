// Stands in for the Unity engine: UnityEngine.TrailRenderer, keeping the values set.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }
}
