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
			// Zero duration switches instantly, on both press and release.
			m_animator.CrossFade("Pressed", 0f);
		}
	}
}
