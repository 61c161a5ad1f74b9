/*
 * Persists across scene loads, and when destroyed it closes the WebSocket connection, clears the
 * login flag and stops location updates.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Collision;
using Common.Collision.QuadTree;

public class GameDestroy : MonoBehaviour
{
    // Awake
    void Awake()
    {
        // GameCtrl.Start creates this object in the Login scene only when none exists, so keeping
        // it alive leaves a single instance for the whole session.
        DontDestroyOnLoad(this.gameObject);
        gameObject.AddComponent<TestAnySDK>();
    }
    void OnDestroy()
    {
        WebSocketClient.Close();
        Global.IsLogin = false;

        //停止GPS
        if(Input.location.isEnabledByUser)
        {
            // Stop is called only when the user has location services enabled.
            Input.location.Stop();
        }
    }
}
