/*
 * Runs a skill that only the master client executes once Recovery arms it. From UseSkillTimeMax
 * seconds it shrinks each player-tagged collider within 2 units to 80 percent of its BodySize,
 * refreshes that actor locally and sends an UpdateDateInfo event. At 3 seconds it sends a remove
 * command for its own actor and disarms.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossItem_3 : MonoBehaviour 
{
	public float UseSkillTime = 0;
	
	bool OpenSkill = false;
	
	bool IsCanUseSkill = false;
	
	public float UseSkillTimeMax = 2f;
	
	
	/// <summary>
	/// Static, so all instances share it; keyed by ActorID, so a player is shrunk at most once
	/// until some instance's Recovery replaces the dictionary.
	/// </summary>
	public static Dictionary<int, GameObject> UsePlayer = new Dictionary<int, GameObject>();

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
			Collider[] hitColliders = Physics.OverlapSphere (transform.position, 2f);
			
			foreach(Collider _item in hitColliders)	
			{
				if(_item.tag == "Player" || _item.tag == "OtherPlayer")
				{
					if(UsePlayer.ContainsKey(_item.GetComponent<ActorBase>().ActorID))
					{
						continue;
					}

					if(_item.GetComponent<Item_ImmuneSkill>() != null)
					{
						continue;
					}

					UsePlayer.Add(_item.GetComponent<ActorBase>().ActorID, _item.gameObject);
					
					// Scaled and truncated toward zero: 25 becomes 20, and 13 becomes 10 (from
					// 10.4).
					int BodySize = (int)(_item.GetComponent<ActorBase>().BodySize * 0.8f);
					print(BodySize);
					_item.GetComponent<ActorBase>().BodySize = BodySize;
					_item.GetComponent<ActorBase>().UpdateSubList();
					_item.GetComponent<ActorBase>().UpdateSpeed();
					if(_item.GetComponent<ActorBase>().curUI_PlayerItem != null)
					{
						_item.GetComponent<ActorBase>().curUI_PlayerItem.UpdateInfo();
					}

					FPS.PK_FPS_Global_CMD _cmd = new FPS.PK_FPS_Global_CMD();
					_cmd.data["Event"] = "UpdateDateInfo";
					_cmd.data["ActorID"] = _item.GetComponent<ActorBase>().ActorID.ToString();
					_cmd.data["BodySize"] = BodySize.ToString();
					
					WebSocketClient.Send(_cmd);
				}
			}
		}
	}
	
	public void Recovery()
	{
		// Replacing the shared dictionary lets every player be shrunk again, by any instance.
		UsePlayer = new Dictionary<int, GameObject>();

		IsCanUseSkill = true;
		
		UseSkillTime = 0;
	}
}
