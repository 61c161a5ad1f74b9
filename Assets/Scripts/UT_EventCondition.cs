using UnityEngine;
using System;

#region Enum

/// <summary>
/// The order matters: serialized fields store the index.
/// </summary>
[System.Serializable]
public enum EventConditionModes
{
    /// <summary>
    /// The parameter's value is equal to the target's
    /// </summary>
    Equal,
    /// <summary>
    /// 参数值不相等
    /// </summary>
    NotEqual,
    /// <summary>
    /// 参数值大于
    /// </summary>
    GreaterThan,
    /// <summary>
    /// 参数值小于
    /// </summary>
    LessThan,
    /// <summary>
    /// 参数值大于等于
    /// </summary>
    GreaterEqualThan,
    /// <summary>
    /// 参数值小于等于
    /// </summary>
    LessEqualThan
}

/// <summary>
/// Serialized by index, so new types should be appended.
/// </summary>
[System.Serializable]
public enum EventConditionParamTypes
{
    Int,
    Float,
    Boolean
}

#endregion
