/*
 * Runs a skill that only the master client executes once Recovery arms it. From UseSkillTimeMax
 * seconds it adds an Item_FuKong with DestroyTime 5 to each player-tagged collider within 3 units
 * and broadcasts a Skill_FuKong event with the same values. At 3 seconds it sends a remove command
 * for its own actor and disarms.
 */
using UnityEngine;

public class BossItem_2 : MonoBehaviour 
{
	public float UseSkillTime = 0;

	bool OpenSkill = false;

	bool IsCanUseSkill = false;

	public float UseSkillTimeMax = 2f;
	
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!WebSocketClient.IsMaster)
		{
			return;
		}
		if(!IsCanUseSkill)
		{
			return;
		}
		
		UseSkillTime += Time.deltaTime;
		
		if(UseSkillTime >= 3f)
		{
			IsCanUseSkill = false;
			
			//被技能消灭
			FPS.PK_FPS_RemoveObj_CMD _cmd = new FPS.PK_FPS_RemoveObj_CMD();
			_cmd.TargetActorID = gameObject.GetComponent<ActorBase>().ActorID;
			
			WebSocketClient.Send(_cmd);
		}

		if(UseSkillTime >= UseSkillTimeMax)
		{
			Collider[] hitColliders = Physics.OverlapSphere (transform.position, 3f);
			
			foreach(Collider _item in hitColliders)	
			{
				if(_item.tag == "Player" || _item.tag == "OtherPlayer")
				{
					// A target that already has the component is skipped, so a player is hit again
					// only after the component is removed, even though this loop runs every frame.
					if(_item.gameObject.GetComponent<Item_FuKong>() != null)
					{
						continue;
					}

					if(_item.GetComponent<Item_ImmuneSkill>() != null)
					{
						continue;
					}
					
					Item_FuKong _fukong = _item.gameObject.AddComponent<Item_FuKong>();
					_fukong.DestroyTime = 5;
					
					ActorBase _actor = _item.gameObject.GetComponent<ActorBase>();
					
					FPS.PK_FPS_Global_CMD _cmd = new FPS.PK_FPS_Global_CMD();
					_cmd.data["Event"] = "Skill_FuKong";
					_cmd.data["TargetActorID"] = _actor.ActorID.ToString();
					_cmd.data["DestroyTime"] = 5.ToString();
					WebSocketClient.SendByte(_cmd);
				}
			}
		}
	}
	
	public void Recovery()
	{
		IsCanUseSkill = true;
		
		UseSkillTime = 0;
	}
}
