/*
 * Runs a timed boss skill once Recovery arms it. Update adds frame time, and from 2 seconds on it
 * sends, every frame, an eat command for each player-tagged collider near the object, with the
 * radius and rules picked by GameGlobal.SceneName. At 3 seconds it sends a remove command for its
 * own actor and disarms until the next Recovery.
 */
using UnityEngine;

public class BossItem_1 : MonoBehaviour 
{
	public float UseSkillTime = 0;

	/// <summary>
	/// Set only by Recovery and cleared at 3 seconds; while false, Update returns at once and the
	/// timer does not advance.
	/// </summary>
	bool IsCanUseSkill = false;

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!IsCanUseSkill)
		{
			return;
		}

		UseSkillTime += Time.deltaTime;

		// This is checked before the 2 second block, so on the frame the timer passes 3 both the
		// remove command and one last round of eat commands go out.
		if(UseSkillTime >= 3f)
		{
			//被技能消灭
			FPS.PK_FPS_RemoveObj_CMD _cmd = new FPS.PK_FPS_RemoveObj_CMD();
			_cmd.TargetActorID = gameObject.GetComponent<ActorBase>().ActorID;
			
			WebSocketClient.Send(_cmd);
			
			IsCanUseSkill = false;
		}

		if(UseSkillTime >= 2f)
		{
			switch(GameGlobal.SceneName)
			{
			case "PVP":
				Collider[] hitColliders = Physics.OverlapSphere (transform.position, 3f);

				foreach(Collider _item in hitColliders)	
				{
					if(_item.tag == "Player" || _item.tag == "OtherPlayer")
					{
						if(_item.GetComponent<Item_ImmuneSkill>() != null)
						{
							continue;
						}

						ActorBase _actor = _item.GetComponent<ActorBase>();
						
						FPS.PK_FPS_EatOtherPlayer_CMD _cmd = new FPS.PK_FPS_EatOtherPlayer_CMD();
						_cmd.ActorID = GetComponent<ActorBase>().ActorID;
						_cmd.TargetActorID = _actor.ActorID;
						
						WebSocketClient.Send(_cmd);
					}
				}
				break;
			case "MiteVia_OnLinePVP_Team":
				Collider[] hitColliders2 = Physics.OverlapSphere (transform.position, 4f);
				
				foreach(Collider _item in hitColliders2)	
				{
					if(_item.tag == "Player" || _item.tag == "OtherPlayer")
					{
						ActorBase _actor = _item.GetComponent<ActorBase>();
						
						FPS.PK_FPS_EatOtherPlayer_CMD _cmd = new FPS.PK_FPS_EatOtherPlayer_CMD();
						_cmd.ActorID = GetComponent<ActorBase>().ActorID;
						_cmd.TargetActorID = _actor.ActorID;
						
						WebSocketClient.Send(_cmd);
					}
				}
				break;
			case "MiteVia_OnLinePVE":
				Collider[] hitColliders3 = Physics.OverlapSphere (transform.position, 4f);
				
				foreach(Collider _item in hitColliders3)	
				{
					if(_item.tag == "Player" || _item.tag == "OtherPlayer")
					{
						ActorBase _actor = _item.GetComponent<ActorBase>();

						// In PVE the eater is the shared PVEBoss actor, not this object; with no
						// boss, every target is skipped.
						if(GameGlobal.PVEBoss == null)
						{
							continue;
						}
						
						FPS.PK_FPS_EatOtherPlayer_CMD _cmd = new FPS.PK_FPS_EatOtherPlayer_CMD();
						_cmd.ActorID = GameGlobal.PVEBoss.GetComponent<ActorBase>().ActorID;

						_cmd.TargetActorID = _actor.ActorID;
						
						WebSocketClient.Send(_cmd);
					}
				}
				break;
			}
		}
	}

	public void Recovery()
	{
		IsCanUseSkill = true;

		UseSkillTime = 0;
	}
}
