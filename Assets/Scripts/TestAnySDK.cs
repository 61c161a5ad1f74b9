using UnityEngine;

/// <summary>
/// AnySDK holder on the persistent GameDestroy object: the analytics session runs from start to
/// quit.
/// </summary>
public class TestAnySDK : MonoBehaviour
{
    void Start()
    {
        anysdk.AnySDKAnalytics.getInstance().startSession();
    }

    void OnDestroy()
    {
        anysdk.AnySDKAnalytics.getInstance().stopSession();
    }
}
