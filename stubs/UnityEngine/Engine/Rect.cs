// Stands in for the Unity engine: UnityEngine.Rect.
namespace UnityEngine
{
    public struct Rect
    {
        /// <summary>
        /// Plain fields here; Unity's Rect has these as properties.
        /// </summary>
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }
    }
}
