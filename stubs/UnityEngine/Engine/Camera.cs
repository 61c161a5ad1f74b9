// Stands in for the Unity engine: UnityEngine.Camera, keeping its values and drawing nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float depth { get; set; }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineHost.FindObjects(typeof(Camera)))
                    if (((Camera)o).enabled && ((Camera)o).tag == "MainCamera") return (Camera)o;
                return null;
            }
        }

        /// <summary>A ray from the camera along its view; the screen point is not projected (nothing is drawn).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.forward);
        }
    }
}
