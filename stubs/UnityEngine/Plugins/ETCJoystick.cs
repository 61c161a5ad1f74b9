// Stands in for the EasyTouch Controls joystick (ETCJoystick) as this game changed it. Move is the
// finger on the stick: it keeps the stick's axis values and raises the move events the game's
// handlers hang on; Stop lets go of it. UpdateTurnAndMove turns the controlled object towards the
// stick and moves it forward at tmSpeed; the stick does so itself every frame, as EasyTouch's does.
using System;
using UnityEngine;

public class ETCJoystick : MonoBehaviour
{
    public static bool UseGlobalAxis;

    public float tmSpeed = 5f;
    public Vector3 followOffset;
    public bool isOnDrag;

    public Action onMoveStart;
    public Action<Vector2> onMove;
    public Action<Vector2> onMoveSpeed;
    public Action onMoveEnd;

    /// <summary>The object the stick moves.</summary>
    public Transform directTransform { get; set; }

    /// <summary>The stick's position, each axis from -1 to 1.</summary>
    public Vector2 axis { get; private set; }

    public void Move(Vector2 stick)
    {
        bool starting = axis == Vector2.zero;
        isOnDrag = true;
        axis = stick;
        if (starting && onMoveStart != null) onMoveStart();
        if (onMove != null) onMove(stick);
        if (onMoveSpeed != null) onMoveSpeed(stick * tmSpeed);
    }

    public void Stop()
    {
        isOnDrag = false;
        if (axis == Vector2.zero) return;
        axis = Vector2.zero;
        if (onMoveEnd != null) onMoveEnd();
    }

    void Update()
    {
        UpdateTurnAndMove();
    }

    public void UpdateTurnAndMove()
    {
        if (!enabled || directTransform == null || axis == Vector2.zero) return;
        directTransform.rotation = Quaternion.LookRotation(new Vector3(axis.x, 0f, axis.y));
        directTransform.position += directTransform.forward * tmSpeed * Time.deltaTime;
    }
}
