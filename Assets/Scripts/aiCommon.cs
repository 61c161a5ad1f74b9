/*
 * Defines AI behaviour states with fixed integer values, and the board channel kinds for warning,
 * task, goods and talk data.
 */
using UnityEngine;
using Common;
using MiteVia;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;

public enum AiState
{
    Idle = 0,
    Patrol = 1,
    Attack = 2,
    Flee = 3,
    Dead = 4,
    Chase = 5,
    Back = 6,
    Skill = 7,
    Follow = 8,
    Occupy = 9,
}

//The type of the channel data.
public enum BoardChannel
{
    Warning = 0,
    Task = 1,
    Goods = 2,
    Talk = 3
}
