/*
 * Base for polled finite state machines on a GameObject. In OnInit a subclass registers one
 * guarded event per target state with AddEvent and lists the allowed moves as parallel FromList
 * and ToList entries; Start turns these into a transition table. Update calls OnUpdateState every
 * frame and, every ConstTimer seconds, tries each registered event from the current state. It
 * switches to an event's target state when that event's guard returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;



public class FsmEvent
{
    /// <summary>
    /// Guard that must return true for the move; AddEvent sets the event key and the target state
    /// to the same value.
    /// </summary>
    public FsmEvent.GuardFunc m_Func;
    public AiState m_eEvt;
    public AiState m_eToState;
    public delegate bool GuardFunc();
}

public abstract class StateMachineBase : MonoBehaviour
{
    [HideInInspector]
    public float ConstTimer = 1;
    [HideInInspector]
    public List<AiState> FromList = new List<AiState>();
    [HideInInspector]
    public List<AiState> ToList = new List<AiState>();

    [HideInInspector]
    public AiState m_eState;

    /// <summary>
    /// Holds one event per target state; adding a state again replaces its guard.
    /// </summary>
    private Dictionary<AiState, FsmEvent> m_BaseEvents = new Dictionary<AiState, FsmEvent>();
    private float curTimer;

    // 转换表 <当前，目标，对应事件>
    private Dictionary<AiState, Dictionary<AiState, FsmEvent>> mTransitionsMap = new Dictionary<AiState, Dictionary<AiState, FsmEvent>>();

    /// <summary>
    /// 初始化状态机
    /// </summary>
    public abstract void OnInit();
    public abstract void OnUpdateState();
    private Animation myAnimation;
    /// <summary>
    /// Does nothing without an Animation on this object; a speed of 0 leaves the clip's speed
    /// unchanged.
    /// </summary>
    protected void PlayAction(string name, float speed = 0 ) 
    {
        if (myAnimation == null)
        {
            return;
        }
        if (speed!=0)
        {
            myAnimation[name].speed = speed;
        }
        myAnimation.CrossFade(name);
    }
    /// <summary>
    /// OnInit runs first so that FromList, ToList and the events exist before the table is built.
    /// If the two lists differ in length, no transitions are registered at all.
    /// </summary>
    public virtual void Start() {
        curTimer = ConstTimer;
        myAnimation = GetComponent<Animation>();
        //  创建状态机
        OnInit();
       
        // 需要定义FromList，并且FromList和ToList一一对应
        if (FromList.Count > 0 && FromList.Count != ToList.Count)
        {
            return;
        }
        // 转换表初始化：由状态机内容定义转换表
        for (int i = 0; i < FromList.Count; i++)
        {
            AiState eFrom = FromList[i];
            AiState eTo = ToList[i];
            RegFsm(eFrom, eTo);
        }
    }


    /// <summary>
    /// 发布事件
    /// </summary>
    protected void AddEvent(AiState iState, FsmEvent.GuardFunc func)
    {
        
        FsmEvent evt = new FsmEvent();
        
        evt.m_Func += func;
        evt.m_eEvt = evt.m_eToState = iState;
        m_BaseEvents[iState] = evt;
    }

    // 注册状态转换
    protected void RegFsm(AiState eFrom, AiState eTo)
    {
        // Every target state must have been passed to AddEvent earlier; otherwise the dictionary
        // lookup throws KeyNotFoundException.
        add_transition(eFrom, m_BaseEvents[eTo]);
    }

    // 注册转换映射
    private void add_transition(AiState eFrom, FsmEvent eEvent)
    {
        if (!mTransitionsMap.ContainsKey(eFrom))
        {
            Dictionary<AiState, FsmEvent> dic = new Dictionary<AiState, FsmEvent>();
            dic[eEvent.m_eEvt] = eEvent;
            mTransitionsMap[eFrom] = dic;
        }
        else
        {
            mTransitionsMap[eFrom][eEvent.m_eEvt] = eEvent;
        }
    }

    // 状态转换函数
    private void do_transition(AiState evt)
    {
        
        if (!mTransitionsMap.ContainsKey(m_eState))
        {
           
            return;
        }
        
        Dictionary<AiState, FsmEvent> eDic = mTransitionsMap[m_eState];
        if (!eDic.ContainsKey(evt))
        {
            return;
        }
        
        FsmEvent fsmEvent = eDic[evt];
        // The guard is called only when the current state has a transition for this event.
        if (fsmEvent.m_Func())
        {
            m_eState = fsmEvent.m_eToState;
        }
       
    }

    private void post_event()
    {
        // m_eState can change inside this loop, so later events are checked from the new state and
        // one pass can chain several moves. The order follows the dictionary's enumeration.
        foreach (FsmEvent e in m_BaseEvents.Values)
        {
            do_transition(e.m_eEvt);
        }
    }
    void Update()
    {
        OnUpdateState();
        // With ConstTimer 1 there is at most one evaluation pass per second; the timer resets to
        // ConstTimer rather than carrying over the overshoot.
        curTimer -= Time.deltaTime;
        if (curTimer<=0)
        {
            post_event();
            curTimer = ConstTimer ;
        }
        
    }
}
