// Stands in for the AnySDK analytics plugin: it sends nothing, only logs the sessions.
using UnityEngine;

namespace anysdk
{
    public class AnySDKAnalytics
    {
        static AnySDKAnalytics sInstance = new AnySDKAnalytics();

        public static AnySDKAnalytics getInstance()
        {
            return sInstance;
        }

        public void startSession()
        {
            Debug.Log("AnySDK analytics: session start");
        }

        public void stopSession()
        {
            Debug.Log("AnySDK analytics: session stop");
        }
    }
}
