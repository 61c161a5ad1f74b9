// Stands in for the Unity engine: UnityEngine.LocationService. The phone has no position unless a test or
// the run's setting gives one through SetPosition.
namespace UnityEngine
{
    public class LocationService
    {
        static bool s_HasPosition;
        static LocationInfo s_Position;
        LocationServiceStatus m_Status = LocationServiceStatus.Stopped;

        /// <summary>Gives the device a position (latitude, longitude in degrees), as a test or the run's setting asks.</summary>
        public static void SetPosition(float latitude, float longitude)
        {
            s_Position = new LocationInfo(latitude, longitude);
            s_HasPosition = true;
        }

        /// <summary>Takes the position away again.</summary>
        public static void ClearPosition()
        {
            s_HasPosition = false;
            s_Position = new LocationInfo();
            Input.location.m_Status = LocationServiceStatus.Stopped;
        }

        public bool isEnabledByUser { get { return s_HasPosition; } }

        public LocationServiceStatus status { get { return m_Status; } }

        public LocationInfo lastData
        {
            get { return m_Status == LocationServiceStatus.Running ? s_Position : new LocationInfo(); }
        }

        public void Start()
        {
            m_Status = s_HasPosition ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
        }

        public void Stop()
        {
            m_Status = LocationServiceStatus.Stopped;
        }
    }
}
