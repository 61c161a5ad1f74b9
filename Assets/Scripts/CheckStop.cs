/*
 * On entering a Wall-tagged trigger, stops the joystick of the actor three transforms up, but only
 * when that object is a real hero and its joystick is not being dragged.
 */
using UnityEngine;

public class CheckStop : MonoBehaviour 
{
	void OnTriggerEnter(Collider other)
	{
		if(other.tag != "Wall")
		{
			return;
		}
		if(transform.parent.parent.parent.GetComponent<HeroCtrl>() == null)
		{
			return;
		}
		if(!transform.parent.parent.parent.GetComponent<HeroCtrl>().IsRealHero)
		{
			return;
		}

		if(!transform.parent.parent.parent.GetComponent<ActorBase>())
		{
			return;
		}

		if(transform.parent.parent.parent.GetComponent<ActorBase>().curJoystick.isOnDrag)
		{
			return;
		}

		transform.parent.parent.parent.GetComponent<ActorBase>().curJoystick.Stop();
	}
}
