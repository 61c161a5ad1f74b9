// Stands in for the Unity engine: UnityEngine.AndroidJavaObject. There is no Java here: calls are logged.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        internal string m_Name;

        public AndroidJavaObject(string className)
        {
            m_Name = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Java call " + m_Name + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>A static field: objects come back as stand-ins that log their calls; other values are the default.</summary>
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Java field " + m_Name + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_Name + "." + fieldName);
            return default(T);
        }

        /// <summary>Releases the Java reference; there is none here.</summary>
        public void Dispose()
        {
        }
    }
}
