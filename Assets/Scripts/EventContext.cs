using UnityEngine;

/// <summary>
/// 事件上下文
/// </summary>
public struct EventContext
{
    /// <summary>
    /// Animator Controller 的 Instance ID。
    /// 每个物体的Animator会有不同的ID
    /// </summary>
    public int controllerId;

    /// <summary>
    /// 动画的层数
    /// </summary>
    public int layer;

    /// <summary>
    /// AnimatorStateInfo的名称
    /// hash值可以想象为状态机中state的ID。
    /// </summary>
    public int stateHash;

    /// <summary>
    /// AnimatorStateInfo的Tag
    /// </summary>
    public int tagHash;

    /// <summary>
    /// 当前的事件
    /// </summary>
    public MecanimEvent current;

}
