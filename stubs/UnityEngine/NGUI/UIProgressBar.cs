// Stands in for the NGUI kit: UIProgressBar, a bar filled from 0 to 1; it keeps the value set.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
