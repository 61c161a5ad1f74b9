/*
 * Main-thread pump: while the WebSocket link is connected it sends a heartbeat command every two
 * seconds and polls the link, then runs every action queued in actions; enabling and disabling the
 * component attaches and detaches the receive handler.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using FPS;
using Common;
/// <summary>
/// 多线程处理
/// 主线程里处理一些回调函数
/// </summary>
public class ThreadHelper : MonoBehaviour
{
    public static readonly Queue<Action> actions = new Queue<Action>();

    private float UpdateHeart_Time;
    private float UpdateHeart_MaxTime = 2f;

    void Update()
    {
        if (WebSocketClient.Link.Connected)        //客户端主线程发送心跳
        {
            UpdateHeart_Time -= Time.deltaTime;
            // The timer starts at zero, so the first heartbeat goes out on the first connected
            // frame.
            if (UpdateHeart_Time <= 0)
            {
                PK_FPS_Global_CMD CMD = new PK_FPS_Global_CMD();
                CMD.data["Event"] = "Heart";
                WebSocketClient.Send(CMD);

                UpdateHeart_Time = UpdateHeart_MaxTime;
            }


            WebSocketClient.Link.Poll();
            WebSocketClient.Link.PollState();
        }


        while (actions.Count > 0)
        {
            actions.Dequeue()();
        }
    }

    void OnEnable()
    {
        WebSocketClient.Link.OnRecv = WebSocketClient.Link_OnRecv;
    }

    void OnDisable()
    {
        WebSocketClient.Link.OnRecv = null;
    }

}
