/*
 * Hides its object on Start and shows it again after Time seconds. A click crossfades the Animator
 * to the Enter state when one is set.
 */
using UnityEngine;

public class UI_PlayerAnimator : MonoBehaviour {
    public float Time;


    private Animator Ani;
    public string Enter = string.Empty;

	// Use this for initialization
	void Start () {
        Ani = this.GetComponent<Animator>();
        this.gameObject.SetActive(false);
        Invoke("DelayFunc",Time);
	}
	
    void OnClick()
    {
        if (Enter == string.Empty)
        {
            return;
        }
        Ani.CrossFade(Enter, 0);
    }
    void DelayFunc()
    {
        this.gameObject.SetActive(true);
    }
}
