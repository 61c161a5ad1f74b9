/*
 * On start, spawns the Effect_daojishi resource one unit above and hides the object; five seconds
 * later it removes the effect, calls DeathDef and shows the object again.
 */
using UnityEngine;

public class Daojishi : MonoBehaviour {
	GameObject EffectObj;
	
	void Start () {
		EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath+"Effect_daojishi"), transform.position + new Vector3(0,1,0), Quaternion.identity) as GameObject;
		gameObject.SetActive(false);
		Invoke("Destroy", 5f);
	}
	
	void Update () {
	
	}


	void Destroy()
	{
		if(EffectObj != null)
		{
			Destroy(EffectObj);
		}
		gameObject.GetComponent<GameState_Monster>().DeathDef();
		gameObject.SetActive(true);

	}
}
