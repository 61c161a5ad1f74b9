// Stands in for the Unity engine: UnityEngine.AndroidJavaClass. There is no Java here: calls are logged.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
