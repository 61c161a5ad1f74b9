// Stands in for the AnySDK channel SDK: its entry object, telling the channel the game runs on.
namespace anysdk
{
    public class AnySDK
    {
        static AnySDK sInstance = new AnySDK();

        public static AnySDK getInstance()
        {
            return sInstance;
        }

        /// <summary>The SDK's own test channel.</summary>
        public string getChannelId()
        {
            return "999999";
        }
    }
}
