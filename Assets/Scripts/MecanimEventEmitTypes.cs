using System;

using UnityEngine;

/// <summary>
/// Serialized by index. Default targets only the animator's object.
/// </summary>
[System.Serializable]
public enum MecanimEventEmitTypes
{
    /// <summary>
    /// Send the event to animator's game object.
    /// </summary>
    Default,

    /// <summary>
    ///  Send the event to animator's game object and all ancestors of the game object in the hierarchy.
    /// </summary>
    Upwards,

    /// <summary>
    /// Send the event to every MonoBehavious in the game object of animator.
    /// </summary>
    Broadcast
}
