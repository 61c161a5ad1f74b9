/*
 * Routes messages from the Common logger listener to Unity's console.
 */
using UnityEngine;

public class Logger : Common.LoggerListener
{
    public override void Print(string msg)
    {
        Debug.Log(msg);
    }
}
