// Stands in for the Unity engine: UnityEngine.Texture, an image that is never drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
