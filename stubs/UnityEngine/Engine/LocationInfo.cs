// Stands in for the Unity engine: UnityEngine.LocationInfo.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, carries only latitude and longitude.
    /// </summary>
    public struct LocationInfo
    {
        float m_Latitude, m_Longitude;

        internal LocationInfo(float latitude, float longitude)
        {
            m_Latitude = latitude;
            m_Longitude = longitude;
        }

        public float latitude { get { return m_Latitude; } }
        public float longitude { get { return m_Longitude; } }
    }
}
