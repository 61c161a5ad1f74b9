using UnityEngine;

public class AnimatedButton : MonoBehaviour
{
	private Animator m_animator;

    // Use this for initialization
	private void Start ()
    {
	    m_animator = GetComponent<Animator>();
	}
	
    // React to press events
	private void OnPress (bool isPressed)
	{
		if (enabled)
		{
			// Zero duration switches instantly: to pressed on press, back to normal on release.
			m_animator.CrossFade(isPressed ? "Pressed" : "Normal", 0f);
		}
	}
}
