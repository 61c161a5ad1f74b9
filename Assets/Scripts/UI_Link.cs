/*
 * Shown while the WebSocket link is down. It retries InitWebSocket every LinkTimeMax seconds and
 * removes itself, re-enabling the joystick, as soon as the link reports connected.
 */
using UnityEngine;
using Network;

public class UI_Link : MonoBehaviour
{
    public float LinkTime=4;                     //从新连接间隔时间
    public float LinkTimeMax=4;                  //从新连接间隔时间
    void Start()
    {
        GameGlobal.Link=gameObject;
    }

    void Update()
    {
        if (WebSocketClient.Link == null)           //链接为null时返回
        {
            return;
        }

        if (WebSocketClient.Link.Connected)         //链接已经连接时
        {
            //如果摇杆不等于null
            if (GameGlobal.Joystick!=null)
            {
                GameGlobal.Joystick.SetActive(true);
            }
            Destroy(gameObject);                    //摧毁自己
            return;
        }

        // Countdown example: with LinkTime at 4, each frame subtracts its duration, so after about
        // 4 seconds the link is re-initialised and the timer is refilled.
        LinkTime -= Time.deltaTime;                 //计算时间
        if (LinkTime<=0)                            //间隔时间到了的时候
        {
            WebSocketClient.InitWebSocket();        //重新初始化链接
            LinkTime = LinkTimeMax;                 //从新赋初值
        }
    }
}
