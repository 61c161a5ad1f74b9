/*
 * Declares a parameterless, void-returning delegate type for callbacks that carry no data.
 */
using UnityEngine;

public delegate void ConfirmFunc();
