// Stands in for the Unity engine: UnityEngine.Material, keeping the values set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }
    }
}
