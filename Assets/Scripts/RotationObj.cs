/*
 * Turns the object about its vertical axis from horizontal drags: drag moves shift a target yaw,
 * and each LateUpdate eases the current yaw toward it, or snaps when IsPhysical is false, then
 * writes the rotation. Drag handlers are attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;

// rotates the object around its vertical axis by dragging
public class RotationObj : MonoBehaviour
{
    public bool IsInCard = false;
    public float Yaw { get { return yaw; } }
    public float IdealYaw { get { return idealYaw; } set { idealYaw = value; } }
    float yaw;
    float idealYaw;

    float lastPanTime;

    // orbit settings
    public bool isStop = false;
    public bool isFan = false;
    //If True,Smoothly slide the angle between
    public bool IsPhysical = true;

    Vector3 angles = Vector3.zero;
    Vector3 StartPosition = Vector3.zero;

    public bool isInCamera = false;

    float yawSensitivity = 30f;
    float smoothOrbitSpeed = 4f;

    void Start()
    {
        ResetAngle();
        if (GetComponent<Rigidbody>() != null)
            GetComponent<Rigidbody>().freezeRotation = true;

        Apply();
    }

    void ResetAngle()
    {
        angles = transform.eulerAngles;
        // Yaw is stored negated and negated again in Apply, so the starting rotation is kept; both
        // values match, so nothing eases at start.
        yaw = IdealYaw = -angles.y;
    }

    void OnEnable()
    {
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
    }

    void OnDisable()
    {
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
    }


    void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 delta)
    {
    }

    void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (Time.time - lastPanTime < 0.25f)
            return;
        if (isFan)
        {
            // isFan reverses the drag direction; a delta.x of 10 changes IdealYaw by 10*30*0.02 =
            // 6 degrees.
            IdealYaw -= delta.x * yawSensitivity * 0.02f;
        }
        else
        {
            IdealYaw += delta.x * yawSensitivity * 0.02f;
        }
        if (IsInCard)
        {
            if (Mathf.Abs(delta.x) < 1f)
            {
                return;
            }
        }
    }

    void Apply()
    {
        if (IsPhysical)
        {
            // Closes deltaTime*4 of the remaining gap per frame, e.g. 8% at 0.02 s.
            yaw = Mathf.Lerp(yaw, IdealYaw, Time.deltaTime * smoothOrbitSpeed);
        }
        else
        {
            yaw = IdealYaw;
        }
        transform.rotation = Quaternion.Euler(0, -yaw, 0);
    }

    void LateUpdate()
    {
        // IsShouldStop returns true, so with isInCamera set each frame resyncs both yaws to the
        // transform and drags have no effect.
        if (isInCamera && IsShouldStop())
        {
            ResetAngle();
            return;
        }
        Apply();
    }

    bool IsShouldStop()
    {
        return true;
    }
}
