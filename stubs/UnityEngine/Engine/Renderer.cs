// Stands in for the Unity engine: UnityEngine.Renderer, holding a material and drawing nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;

        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }
    }
}
