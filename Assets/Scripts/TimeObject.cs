using UnityEngine;

/// <summary>
/// Destroys its object once CountDown seconds pass. A value of 0 or less destroys it on the first
/// frame.
/// </summary>
public class TimeObject : MonoBehaviour
{
    public float CountDown = 10f;

    // Update is called once per frame
    void Update()
    {
        CountDown -= Time.deltaTime;
        if (CountDown <= 0)
        {
            Destroy(gameObject);
        }
    }
}
