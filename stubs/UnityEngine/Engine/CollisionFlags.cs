// Stands in for the Unity engine: UnityEngine.CollisionFlags.
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}
