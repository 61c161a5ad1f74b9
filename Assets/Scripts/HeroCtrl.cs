/*
 * Drives the player's actor: it applies the chosen machine model, reacts to trigger contacts,
 * performs split and ball-spit actions, and queues movement snapshots. HeroTriggerEnter branches
 * first on GameGlobal.SceneName and then on the other collider's tag. In the online scenes it
 * mostly sends commands through WebSocketClient; in the local "PVE" scene it changes sizes and
 * destroys objects directly. Split and AddBall find spawn and landing points with downward
 * raycasts against the Ground layer, falling back to the space behind the actor. Update and Move
 * queue MoveData into the shared GameGlobal.MoveDataList, and LateUpdate on the real hero sends
 * that list as one packet and clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiteVia;
using FPS;

public class HeroCtrl : MonoBehaviour {
	private const float TimeStep = 0.1F;	
	/// <summary>
	/// Update and MoveEnd reset this to 0. Update then overwrites it with the current Y rotation
	/// whenever the two differ when both are formatted to one decimal place.
	/// </summary>
	private float OldRotY = 0;									//需要判断角色的旋转方向

	/// <summary>
	/// Move adds Time.deltaTime here and queues a snapshot once the total reaches SendMoveMaxTime.
	/// At about 60 frames per second that is roughly one snapshot every 21 frames.
	/// </summary>
	private float SendMoveTime = 0;	//发送移动协议的时间
	private float SendMoveMaxTime = 0.35f;//发送移动协议的间隔时间

	private float MinusSizeTime = 0;  //体积递减时间
	private float MinusSizeMaxTime = 3;  //体积递减时间

	//保存自己的体积列表 类似于请求时间于是否相符  减小开外挂误差
	public List<int> BodySizeList = new List<int>();
	private CharacterController cc;
	/// <summary>
	/// Set by MoveBegin, MoveEnd and the joystick branch of Update. It gates throttled sending in
	/// Update and is copied into every MoveData.
	/// </summary>
	private bool IsMove = false; 										//判断是否在移动
	/// <summary>
	/// Gates the LateUpdate flush, size growth in TriggerEnterPVE, skill-point gain from items and
	/// the split counter in local PVE.
	/// </summary>
	public bool IsRealHero = false;
	/// <summary>
	/// Read only by MoveBegin, to choose the "Fly" animation instead of "Move".
	/// </summary>
	public bool IsFly;
	int UpdateCount = 1; //模型逐帧平滑表现1，2	防止其他玩家抖动
	/// <summary>
	/// In every scene except the team PVP scene, the actor is rebuilt from the player's selected
	/// machine. The ID is set before ChangeModel runs, and UseMachineData is looked up by that same
	/// ID before UpdateEquipItem runs.
	/// </summary>
	void Awake()
	{
		switch (GameGlobal.SceneName) {
		case "MiteVia_OnLinePVP_Team":
			break;
		default:
			ActorBase curActorBase = gameObject.GetComponent<ActorBase>();
			curActorBase.MachineDefID = Hero.playerData.UseMachineDefID;
			curActorBase.ChangeModel();
			curActorBase.UseMachineData = Hero.playerData.MachineDataList [Hero.playerData.UseMachineDefID];
			curActorBase.UpdateEquipItem();
			break;
		}

	}

	// Use this for initialization
	void Start () {
		//单机使用
		if (GameGlobal.curPlayerObj == null) {
			// The first HeroCtrl to start when no player object is registered becomes
			// GameGlobal.curPlayerObj. The trigger code plays its "Eat" and "Move" animations on
			// that object.
			GameGlobal.curPlayerObj = gameObject;
		}
			
		cc = GetComponentInChildren<CharacterController>();
		
		//3秒后保存一次体积 防止外挂
		InvokeRepeating("SaveBodySize", 3f, 3);
		// Makes sure Item_12 exists and removes it after 3 seconds. While an actor carries
		// Item_12, the "OtherPlayer" and "Monster" branches return early, so it cannot be eaten
		// during that window.
		if (gameObject.GetComponent<Item_12>()==null) {
			gameObject.AddComponent<Item_12>();
		}
		MonoBehaviour.Destroy(gameObject.GetComponent<Item_12>(), 3f);
	}
	//保存体积 防止外挂
	public void SaveBodySize()
	{
		if (WebSocketClient.IsEnd) {
			BodySizeList.Add (gameObject.GetComponent<ActorBase>().BodySize);
			// With a single sample there is no previous value to compare, and ReductionBodySize
			// would index Count-2 = -1.
			if (BodySizeList.Count <= 1)
				return;
			Invoke ("ReductionBodySize", 1);
		}

	}
	//还原体积混乱
	public void ReductionBodySize()
	{
		if (gameObject.GetComponent<Item_NoReduction>() != null) {
			return;
		}
		int bs1= BodySizeList[BodySizeList.Count-1];
		int bs2= BodySizeList[BodySizeList.Count-2];
		// Decay applies only when size grew by at most 10 between samples, and shrinking also
		// counts as at most 10. For example, 120 then 125 gives 5, so decay applies; 120 then 140
		// gives 20, so it is skipped.
		if (bs1 - bs2 <= 10) {
			int minusSize = gameObject.GetComponent<ActorBase>().GetTimeMinusSize();
			if (minusSize != 0) {
				// The stored sample is lowered along with the live size, so the next comparison
				// starts from the reduced value.
				BodySizeList [BodySizeList.Count - 1] -= minusSize; 
				gameObject.GetComponent<ActorBase>().BodySize-=minusSize;
				gameObject.GetComponent<ActorBase>().UpdateSubList();
				gameObject.GetComponent<ActorBase>().UpdateSpeed();
				if(gameObject.GetComponent<ActorBase>().curUI_PlayerItem!=null)
					gameObject.GetComponent<ActorBase>().curUI_PlayerItem.UpdateInfo ();
				//同步给其他玩家
				PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD();
				// Other clients are told the new size through a generic "UpdateDateInfo" event
				// carrying the actor ID and size as strings.
				cmd.data["Event"] = "UpdateDateInfo";
				cmd.data["ActorID"] = gameObject.GetComponent<ActorBase>().ActorID.ToString();
				cmd.data["BodySize"] = gameObject.GetComponent<ActorBase>().BodySize.ToString();
				WebSocketClient.Send(cmd);
			}
		}
	}
	//触发
	public void HeroTriggerEnter(Collider other)
	{
		ActorBase curActorBase = gameObject.GetComponent<ActorBase>();
		ActorBase otherActorBase = other.GetComponent<ActorBase>();
		//防止碰到自己
		if (curActorBase == otherActorBase) {
			return;
		}
		switch (GameGlobal.SceneName) {
		case "PVP":
			switch (other.tag) {
			case "OtherPlayer":
				//防止两者碰到后 都可以互吃
				if(other.GetComponent<Item_12>()!=null)
				{
					return;
				}
				
				// Eating needs a size strictly above the other's size plus 20%, truncated to an
				// int. For example, target 50 gives 50 + 10 = 60, so 61 or more is needed; target
				// 4 gives 4 + 0 = 4, so 5 is enough.
				if (curActorBase.BodySize > otherActorBase.BodySize + (int)(otherActorBase.BodySize * 0.2f)) {
					// The animation is played on GameGlobal.curPlayerObj, not necessarily on this
					// object.
					GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.CrossFade ("Eat");
					GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.PlayQueued ("Move");
					//AddAttackFriend
					WebSocketClient.Send(
						new PK_FPS_EatOtherPlayer_CMD{
							ActorID=curActorBase.ActorID,
							TargetActorID=otherActorBase.ActorID
						}
					);
					
					//吃朋友 扣分
					PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD();
					// Sent right after the eat command, tagged with the eaten actor's ID.
					cmd.data["Event"] = "AddAttackFriend";
					cmd.data["TargetActorID"] = otherActorBase.ActorID.ToString();
					WebSocketClient.Send(cmd);
				}
				break;
			case "Ball":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				
				// Balls are always collected: the server is asked to remove the ball and credit
				// this actor.
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Out_Item_3":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"Boom") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}

				// With Item_ImmuneSkill the removal carries no ActorID, so no actor is named as
				// the one who touched it.
				if (gameObject.GetComponent<Item_ImmuneSkill>()!=null) {
					WebSocketClient.Send(
						new PK_FPS_RemoveObj_CMD{
							TargetActorID=otherActorBase.ActorID
						}
					);
				}
				else
				{
					//暂时添加 Item_1 为加 硬币的属性
					PK_FPS_RemoveObj_CMD cmd=new PK_FPS_RemoveObj_CMD();
					if(gameObject.GetComponent<Item_1>()!=null)
					{
						// Only marks that this actor carries Item_1; the rest of the handling is
						// up to the receiver.
						cmd.data["Item_1"]="1";
					}
					cmd.ActorID=curActorBase.ActorID;
					cmd.TargetActorID=otherActorBase.ActorID;
					WebSocketClient.Send(
						cmd
					);
				}
				break;
			case "Item":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Item_Team":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			// These null checks matter here because both ActorIDs are read right after.
			case "Player":
				if (curActorBase == null || otherActorBase == null)
					return;
				if (curActorBase == otherActorBase)
					return;
				
				WebSocketClient.Send(
					new PK_FPS_EatOtherPlayer_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_Speed":
				// Any existing Item_2 is destroyed and a fresh one added, so the boost component
				// is replaced rather than stacked.
				if (gameObject.GetComponent<Item_2>()!=null) {
					Destroy(gameObject.GetComponent<Item_2>());
				}
				gameObject.AddComponent<Item_2>();
				
				PK_FPS_Global_CMD speedCmd = new PK_FPS_Global_CMD();
				speedCmd.data["Event"] = "TeamSkill";
				speedCmd.data["SkillIndex"] = "2";
				speedCmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
				// SendByte is used for the "TeamSkill" event with index 2 and this actor as
				// target. The pickup removal that follows carries no ActorID.
				WebSocketClient.SendByte(speedCmd);
				
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_Hudun":
				// Same pattern as the speed pickup, but with Item_1 and skill index 1.
				if (gameObject.GetComponent<Item_1>()!=null) {
					Destroy(gameObject.GetComponent<Item_1>());
				}
				gameObject.AddComponent<Item_1>();
				
				PK_FPS_Global_CMD hudunCmd = new PK_FPS_Global_CMD();
				hudunCmd.data["Event"] = "TeamSkill";
				hudunCmd.data["SkillIndex"] = "1";
				hudunCmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
				WebSocketClient.SendByte(hudunCmd);
				
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
				//触发器球
			case "Map_TriggerBall":
				//存储新的大小
				int nsize=(gameObject.GetComponent<ActorBase>().BodySize+300);
				gameObject.GetComponent<ActorBase>().BodySize=nsize;
				gameObject.GetComponent<ActorBase>().UpdateSubList();
				gameObject.GetComponent<ActorBase>().UpdateSpeed();
				if(gameObject.GetComponent<ActorBase>().curUI_PlayerItem!=null)
					gameObject.GetComponent<ActorBase>().curUI_PlayerItem.UpdateInfo ();
				//同步给其他玩家
				PK_FPS_Global_CMD sizeCmd = new PK_FPS_Global_CMD();
				sizeCmd.data["Event"] = "UpdateDateInfo";
				sizeCmd.data["Relive"]="1";
				sizeCmd.data["ActorID"] = gameObject.GetComponent<ActorBase>().ActorID.ToString();
				sizeCmd.data["BodySize"] = nsize.ToString();
				WebSocketClient.Send(sizeCmd);
				WebSocketClient.Send (
					new PK_FPS_RemoveObj_CMD {
						TargetActorID = otherActorBase.ActorID
					}
				);
				break;
				//Map_Item
			case "Map_Item":
				PK_FPS_Global_CMD clearSkillCmd = new PK_FPS_Global_CMD();
				clearSkillCmd.data["Event"] = "ClearSkillNum";
				// Requests a "ClearSkillNum" event for this actor with a SkillPoint value of 5.
				// The pickup itself is then removed.
				clearSkillCmd.data["SkillPoint"] =5.ToString();
				clearSkillCmd.data["ActorID"] = curActorBase.ActorID.ToString();
				WebSocketClient.Send(clearSkillCmd);
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_NoReduction":
				// The component makes ReductionBodySize return early. It is added without checking
				// for an existing copy.
				gameObject.AddComponent<Item_NoReduction>();
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_ImmuneSkill":
				// Item_ImmuneSkill is read by the "Out_Item_3" branch in PVP and by the "Item"
				// branch in the team scene.
				gameObject.AddComponent<Item_ImmuneSkill>();
				PK_FPS_Global_CMD immuneCmd = new PK_FPS_Global_CMD();
				immuneCmd.data["Event"] = "NewUseSkill";
				immuneCmd.data["SkillName"] = "Skill_ImmuneSkill";
				immuneCmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
				WebSocketClient.SendByte(immuneCmd);
				WebSocketClient.Send(new PK_FPS_RemoveObj_CMD {TargetActorID = otherActorBase.ActorID});
				break;
			}
			break;
		case "MiteVia_OnLinePVP_Team":
			switch (other.tag) {
			case "OtherPlayer":
				//防止两者碰到后 都可以互吃
				if(other.GetComponent<Item_12>()!=null)
				{
					return;
				}
				//队友间不能互吃
				if(otherActorBase.Team==curActorBase.Team)
				{
					return;
				}
				
				
				if (curActorBase.BodySize > otherActorBase.BodySize + (int)(otherActorBase.BodySize * 0.2f)) {
					GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.CrossFade ("Eat");
					GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.PlayQueued ("Move");
					//AddAttackFriend
					WebSocketClient.Send(
						new PK_FPS_EatOtherPlayer_CMD{
							ActorID=curActorBase.ActorID,
							TargetActorID=otherActorBase.ActorID
						}
					);
					
					//吃朋友 扣分
					PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD();
					cmd.data["Event"] = "AddAttackFriend";
					cmd.data["TargetActorID"] = otherActorBase.ActorID.ToString();
					WebSocketClient.Send(cmd);
				}
				break;
			case "Ball":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Out_Item_3":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"Boom") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				// Unlike the PVP branch, there is no Item_ImmuneSkill check here; in this scene
				// that check sits on the "Item" case instead.
				PK_FPS_RemoveObj_CMD removeCmd=new PK_FPS_RemoveObj_CMD();
				if(gameObject.GetComponent<Item_1>()!=null)
				{
					removeCmd.data["Item_1"]="1";
				}
				removeCmd.ActorID=curActorBase.ActorID;
				removeCmd.TargetActorID=otherActorBase.ActorID;
				WebSocketClient.Send(
					removeCmd
				);
				break;
			case "Item":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				if (gameObject.GetComponent<Item_ImmuneSkill>()!=null) {
					WebSocketClient.Send(
						new PK_FPS_RemoveObj_CMD{
							TargetActorID=otherActorBase.ActorID
						}
					);
				}
				else
				{
					WebSocketClient.Send(
						new PK_FPS_RemoveObj_CMD{
							ActorID=curActorBase.ActorID,
							TargetActorID=otherActorBase.ActorID
						}
					);
				}
				break;
			case "Item_Team":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Player":
				if (curActorBase == null || otherActorBase == null)
					return;
				if (curActorBase == otherActorBase)
					return;
				
				WebSocketClient.Send(
					new PK_FPS_EatOtherPlayer_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_Speed":
				if (gameObject.GetComponent<Item_2>()!=null) {
					Destroy(gameObject.GetComponent<Item_2>());
				}
				gameObject.AddComponent<Item_2>();
				
				PK_FPS_Global_CMD speedCmd = new PK_FPS_Global_CMD();
				speedCmd.data["Event"] = "TeamSkill";
				speedCmd.data["SkillIndex"] = "2";
				speedCmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
				WebSocketClient.SendByte(speedCmd);
				
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_Hudun":
				if (gameObject.GetComponent<Item_1>()!=null) {
					Destroy(gameObject.GetComponent<Item_1>());
				}
				gameObject.AddComponent<Item_1>();
				
				PK_FPS_Global_CMD hudunCmd = new PK_FPS_Global_CMD();
				hudunCmd.data["Event"] = "TeamSkill";
				hudunCmd.data["SkillIndex"] = "1";
				hudunCmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
				WebSocketClient.SendByte(hudunCmd);
				
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
				//触发器球
			case "Map_TriggerBall":
				//存储新的大小
				int nsize=(gameObject.GetComponent<ActorBase>().BodySize+300);
				gameObject.GetComponent<ActorBase>().BodySize=nsize;
				gameObject.GetComponent<ActorBase>().UpdateSubList();
				gameObject.GetComponent<ActorBase>().UpdateSpeed();
				if(gameObject.GetComponent<ActorBase>().curUI_PlayerItem!=null)
					gameObject.GetComponent<ActorBase>().curUI_PlayerItem.UpdateInfo ();
				//同步给其他玩家
				PK_FPS_Global_CMD sizeCmd = new PK_FPS_Global_CMD();
				sizeCmd.data["Event"] = "UpdateDateInfo";
				sizeCmd.data["Relive"]="1";
				sizeCmd.data["ActorID"] = gameObject.GetComponent<ActorBase>().ActorID.ToString();
				sizeCmd.data["BodySize"] = nsize.ToString();
				WebSocketClient.Send(sizeCmd);
				WebSocketClient.Send (
					new PK_FPS_RemoveObj_CMD {
						TargetActorID = otherActorBase.ActorID
					}
				);
				break;
				//Map_Item
			case "Map_Item":
				PK_FPS_Global_CMD clearSkillCmd = new PK_FPS_Global_CMD();
				clearSkillCmd.data["Event"] = "ClearSkillNum";
				clearSkillCmd.data["SkillPoint"] =5.ToString();
				clearSkillCmd.data["ActorID"] = curActorBase.ActorID.ToString();
				WebSocketClient.Send(clearSkillCmd);
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_NoReduction":
				gameObject.AddComponent<Item_NoReduction>();
				//通知删除
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Skill_ImmuneSkill":
				gameObject.AddComponent<Item_ImmuneSkill>();
				PK_FPS_Global_CMD immuneCmd = new PK_FPS_Global_CMD();
				immuneCmd.data["Event"] = "NewUseSkill";
				immuneCmd.data["SkillName"] = "Skill_ImmuneSkill";
				immuneCmd.data["TargetActorID"] = curActorBase.ActorID.ToString();
				WebSocketClient.SendByte(immuneCmd);
				WebSocketClient.Send(new PK_FPS_RemoveObj_CMD {TargetActorID = otherActorBase.ActorID});
				break;
			}		
			break;
		case "MiteVia_OnLinePVE":
			switch (other.tag) {
			case "Monster":
				if (other.GetComponent<Item_12>()!=null) {
					return;
				}
				
				// The same 20% threshold as player eating. Reaching it also triggers the Item_18
				// size penalty below.
				if (curActorBase.BodySize > otherActorBase.BodySize + (int)(otherActorBase.BodySize * 0.2f)) {
					GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.CrossFade ("Eat");
					GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.PlayQueued ("Move");
					
					
					//体积减50%
					if (other.GetComponent<Item_18>()!=null) {
						// The size is halved and truncated, so 101 becomes 50. The new value is
						// broadcast first, then applied locally, and then the monster's Death is
						// called.
						int nsize=(int)(gameObject.GetComponent<ActorBase>().BodySize*0.5f);
						
						//同步给其他玩家
						PK_FPS_Global_CMD sizeCmd = new PK_FPS_Global_CMD();
						sizeCmd.data["Event"] = "UpdateDateInfo";
						sizeCmd.data["ActorID"] = gameObject.GetComponent<ActorBase>().ActorID.ToString();
						sizeCmd.data["BodySize"] = nsize.ToString();
						WebSocketClient.Send(sizeCmd);
						
						gameObject.GetComponent<ActorBase>().BodySize=nsize;
						gameObject.GetComponent<ActorBase>().UpdateSubList();
						gameObject.GetComponent<ActorBase>().UpdateSpeed();
						
						other.GetComponent<GameState_Monster>().Death();
						
					}
				}
				//被吃掉
				if (other.GetComponent<Item_14>()!=null) {
					Destroy(other.GetComponent<Item_14>());
					
					other.GetComponent<GameState_Monster>().Death();
					
				}
				//增加体积跟比例有关
				if (curActorBase.BodySize > otherActorBase.BodySize + (int)(otherActorBase.BodySize * 0.2f)) {
					WebSocketClient.Send(
						new PK_FPS_EatOtherPlayer_CMD{
							ActorID=curActorBase.ActorID,
							TargetActorID=otherActorBase.ActorID
						}
					);
				}
				break;
			// Contact with other players has no effect in online PVE.
			case "OtherPlayer":
				break;
			case "Ball":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Out_Item_3":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"Boom") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				PK_FPS_RemoveObj_CMD cmd=new PK_FPS_RemoveObj_CMD();
				if(gameObject.GetComponent<Item_1>()!=null)
				{
					cmd.data["Item_1"]="1";
				}
				cmd.ActorID=curActorBase.ActorID;
				cmd.TargetActorID=otherActorBase.ActorID;
				WebSocketClient.Send(
					cmd
				);
				break;
			case "Item":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				
				WebSocketClient.Send(
					new PK_FPS_RemoveObj_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			case "Player":
				if (curActorBase == null || otherActorBase == null)
					return;
				if (curActorBase == otherActorBase)
					return;
				
				WebSocketClient.Send(
					new PK_FPS_EatOtherPlayer_CMD{
						ActorID=curActorBase.ActorID,
						TargetActorID=otherActorBase.ActorID
					}
					);
				break;
			}		
			break;
			
			
		case "PVE":
			// "Eat" is cross-faded only for "OtherPlayer", but "Move" is queued for every tag in
			// this scene.
			if (other.tag == "OtherPlayer") {
				GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.CrossFade ("Eat");
			}
			GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ani.PlayQueued ("Move");
			switch (other.tag) {
			case "Ball":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"Eat") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				
				// The counter increases for any HeroCtrl, even though TriggerEnterPVE grows only
				// the real hero.
				GameGlobal.EatBallsNum++;
				TriggerEnterPVE (curActorBase, otherActorBase);
				
				
				//新手创建
				if (GameGlobal.IsNewPlayerTeachInfo) {
					GameObject go = Resources.Load ("TriggerBall") as GameObject;
					GameGlobal.CreateObj_NewPlayerTeach (go, 1);
				}
				
				break;
			case "Item":
				if (GameGlobal.Sound) {
					AudioClip ac =Resources.Load (GameGlobal.GameSoundPath+"EatItem") as AudioClip;
					GameGlobal.PlayClipAtPoint (ac, 1);
				}
				//如果是电脑玩家吃到道具就不增加技能点数
				if (!IsRealHero)
					return;
				
				GameGlobal.EatItemNum++;
				//新手指引
				if (GameGlobal.EatItemNum >= 2) {
					GameGlobal.CheckTeach (4);
				}
				
				// Skill points are capped at 5: the increment and the UI refresh happen only while
				// the current value is below 5.
				if (Hero.playerData.SkillBag.SkillPoint < 5) {
					Hero.playerData.SkillBag.SkillPoint++;
					MonoBehaviour.FindObjectOfType<UI_Battle> ().ShowItem ();
				}
				GameObject.Destroy (otherActorBase.gameObject);
				
				GameGlobal.CheckEnd();
				
				//新手创建
				if (GameGlobal.IsNewPlayerTeachInfo) {
					GameObject go = Resources.Load ("Item") as GameObject;
					GameGlobal.CreateObj_NewPlayerTeach (go, 1);
				}
				
				break;
			// No size comparison is made here: the real hero absorbs the other actor's whole size.
			case "OtherPlayer":
				GameGlobal.EatPlayerNum++;
				TriggerEnterPVE (curActorBase, otherActorBase);
				break;
			case "Out_Item_3":
				GameObject explosion = MonoBehaviour.Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_dileibaozha"), other.transform.position, Quaternion.identity) as GameObject;
				// The explosion effect is destroyed after 2 seconds. The mine is then absorbed
				// like any other object, adding its BodySize.
				GameObject.Destroy(explosion, 2);
				TriggerEnterPVE (curActorBase, otherActorBase);
				break;
			case "Player"	:
				TriggerEnterPVE (curActorBase, otherActorBase);
				break;
			}	
			break;
		}	
		
		
	}
	//碰撞检测  PVE
	void TriggerEnterPVE(ActorBase curActorBase, ActorBase otherActorBase){
		if (!IsRealHero)
			return;
		curActorBase.BodySize+=otherActorBase.BodySize;
		
		curActorBase.UpdateSubList ();
		curActorBase.UpdateSpeed ();
		
		//UI体积显示
		GameGlobal.UI_BattleObj.BodySize.text = curActorBase.BodySize.ToString();
		
		GameObject.Destroy (otherActorBase.gameObject);
		GameGlobal.CheckEnd();
	}
	//英雄变速处理
	float GetChangeLevel()
	{
		int nsize = GetComponent<ActorBase>().BodySize;
		int sizeSteps = nsize / 20;
		float qu = sizeSteps / 2;
		if (sizeSteps == 8&&nsize>100) {
			qu+=((nsize-100)/100);
		}
		float nL = 1 + (qu) / 10 * 2;
		nL = Mathf.Min(nL,3.5f);
		return nL;
	}
	public void Split()
	{
		// The spawn offset is the reach factor plus 1, so size 100 spawns 2.4 units ahead. The
		// landing point is a fixed 4 units ahead.
		float dis = 0f;
		ActorBase m_curActorBase = gameObject.GetComponent<ActorBase>();
		//如果小于30 不让分身 然后退出
		if (m_curActorBase.BodySize<30) {
			GameGlobal.BuyCur("体积不够，不能分裂",0.5f);
			return;
		}
		dis = GetChangeLevel()+1;
		Vector3 SpawnPos = transform.rotation * Vector3.forward * dis+transform.position;
		Vector3 LandPos = transform.position+transform.rotation * Vector3.forward * 4f;
		float SpawnPos_y = SpawnPos.y;
		// Ray origins sit 50 units along the actor's up axis, and each ray is cast 100 units
		// straight down onto the Ground layer to find the surface height.
		Vector3 SpawnRayStart=transform.rotation * Vector3.forward * dis+transform.position+transform.rotation * Vector3.up*50;
		float LandPos_y = LandPos.y;
		Vector3 LandRayStart = transform.rotation * Vector3.forward * 4f+transform.position+transform.rotation * Vector3.up*50;
		RaycastHit hit,hit2;
		hit = new RaycastHit();
		hit2= new RaycastHit();
		//RaycastHit左右上下不能超过一定范围  防止分身到了地面之下
		if (Physics.Raycast(LandRayStart, Vector3.down, out hit, 100, LayerMask.GetMask("Ground"))
		    &&Physics.Raycast(SpawnRayStart, Vector3.down, out hit2, 100, LayerMask.GetMask("Ground"))) {
			LandPos_y=hit.point.y;
			SpawnPos_y=hit2.point.y;
		}
		else
		{
			// Otherwise both points move behind the actor, with landing at 4.5 units. Each height
			// is replaced only if its own ray hits; a miss keeps the unadjusted height.
			SpawnPos = transform.rotation * Vector3.back * dis+transform.position;
			LandPos = transform.position+transform.rotation * Vector3.back * 4.5f;
			LandPos_y = LandPos.y;
			SpawnPos_y = SpawnPos.y;
			LandRayStart = LandPos+transform.rotation * Vector3.up*50;
			if (Physics.Raycast(LandRayStart, Vector3.down, out hit, 100, LayerMask.GetMask("Ground"))) {
				LandPos_y=hit.point.y;
			}
			SpawnRayStart = SpawnPos+transform.rotation * Vector3.up*50;
			if (Physics.Raycast(SpawnRayStart, Vector3.down, out hit2, 100, LayerMask.GetMask("Ground"))) {
				SpawnPos_y=hit2.point.y;
			}
		}
		switch (GameGlobal.SceneName) {
		case "PVP":
			PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD();
			cmd.data["Event"] = "Split";
			// A split from an original actor (BaseActorID 0) uses its own ActorID as the base; a
			// split from a sub-actor passes the original's ID on.
			if (m_curActorBase.BaseActorID == 0) {
				cmd.data["BaseActorID"] = m_curActorBase.ActorID.ToString();
			} else {
				cmd.data["BaseActorID"] = m_curActorBase.BaseActorID.ToString();
			}
			cmd.data["ActorID"] = m_curActorBase.ActorID.ToString();
			cmd.data["Pos_X"] = SpawnPos.x.ToString();
			cmd.data["Pos_Y"] = SpawnPos_y.ToString();
			cmd.data["Pos_Z"] = SpawnPos.z.ToString();
			cmd.data["NewPos_X"] = LandPos.x.ToString();
			cmd.data["NewPos_Y"] = LandPos_y.ToString();
			cmd.data["NewPos_Z"] = LandPos.z.ToString();
			WebSocketClient.Send(cmd);
			break;
		case "MiteVia_OnLinePVE":
			PK_FPS_Global_CMD cmd1 = new PK_FPS_Global_CMD();
			cmd1.data["Event"] = "Split";
			if (m_curActorBase.BaseActorID == 0) {
				cmd1.data["BaseActorID"] = m_curActorBase.ActorID.ToString();
			} else {
				cmd1.data["BaseActorID"] = m_curActorBase.BaseActorID.ToString();
			}
			cmd1.data["ActorID"] = m_curActorBase.ActorID.ToString();
			cmd1.data["Pos_X"] = SpawnPos.x.ToString();
			cmd1.data["Pos_Y"] = SpawnPos_y.ToString();
			cmd1.data["Pos_Z"] = SpawnPos.z.ToString();
			cmd1.data["NewPos_X"] = LandPos.x.ToString();
			cmd1.data["NewPos_Y"] = LandPos_y.ToString();
			cmd1.data["NewPos_Z"] = LandPos.z.ToString();
			WebSocketClient.Send(cmd1);
			break;
		case "PVE":
			if (m_curActorBase.BodySize < 30)
				return;
			// The local split gives the child the rounded-up half and keeps the rounded-down half,
			// so 31 becomes 15 kept and 16 in the new HeroSub.
			int BodySize2 = (m_curActorBase.BodySize / 2) + (m_curActorBase.BodySize % 2);
			gameObject.GetComponent<ActorBase>().BodySize = (m_curActorBase.BodySize / 2);
			gameObject.GetComponent<ActorBase>().UpdateSubList();
			gameObject.GetComponent<ActorBase>().UpdateSpeed();
			GameObject go = Instantiate(Resources.Load("HeroSub"), new Vector3(SpawnPos.x, SpawnPos_y, SpawnPos.z), Quaternion.identity) as GameObject;
			go.GetComponent<ActorBase>().BodySize = BodySize2;
			go.GetComponent<ActorBase>().PlayerName = gameObject.GetComponent<ActorBase>().PlayerName;
			go.GetComponent<ActorBase>().InitHeadBar(false);
			go.GetComponent<ActorBase>().UpdateSubList();
			go.GetComponent<ActorBase>().UpdateSpeed();
			if (IsRealHero) {
				GameGlobal.UseSplitNum++;
			}
			GameGlobal.CheckEnd();
			
			// The child is spawned at the spawn point and then glides to the landing point through
			// its SubMove component.
			go.GetComponent<SubMove>().Pos = new Vector3(LandPos.x, LandPos_y, LandPos.z);
			go.GetComponent<SubMove>().IsMove = true;
			break;
		}
	}
	public void AddBall()
	{
		float dis = 0f;
		ActorBase m_curActorBase = gameObject.GetComponent<ActorBase>();
		//如果小于30 不让分身 然后退出
		if (m_curActorBase.BodySize<30) {
			GameGlobal.BuyCur("体积不够，不能吐球",0.5f);
			return;
		}
		// Same placement scheme as Split. The landing point here is 1.5 units beyond the spawn
		// point, and both heights sit 0.5 above the ground hit.
		dis = GetChangeLevel()+1;
		Vector3 SpawnPos = transform.rotation * Vector3.forward * dis+transform.position;
		Vector3 LandPos = transform.position+transform.rotation * Vector3.forward * (dis+1.5f);
		float SpawnPos_y = SpawnPos.y;
		Vector3 SpawnRayStart=transform.rotation * Vector3.forward * dis+transform.position+transform.rotation * Vector3.up*50;
		float LandPos_y = LandPos.y;
		Vector3 LandRayStart = transform.rotation * Vector3.forward * (dis+1.5f)+transform.position+transform.rotation * Vector3.up*50;
		RaycastHit hit,hit2;
		hit = new RaycastHit();
		hit2= new RaycastHit();
		//RaycastHit左右上下不能超过一定范围  防止分身到了地面之下
		if (Physics.Raycast(LandRayStart, Vector3.down, out hit, 100, LayerMask.GetMask("Ground"))
		    &&Physics.Raycast(SpawnRayStart, Vector3.down, out hit2, 100, LayerMask.GetMask("Ground"))) {
			LandPos_y=hit.point.y+0.5f;
			SpawnPos_y=hit2.point.y+0.5f;
		}
		else
		{
			//当后面没有地面或者其他物体的时候就识别前面看看 前面能分身
			SpawnPos = transform.rotation * Vector3.back * dis+transform.position;
			// The fallback behind the actor lands 2 units beyond the spawn distance. Each height
			// is adjusted only where its own ray hits.
			LandPos = transform.position+transform.rotation * Vector3.back * (dis+2);
			SpawnPos_y = SpawnPos.y;
			SpawnRayStart = transform.rotation * Vector3.back * dis+transform.position+transform.rotation * Vector3.up*50;
			
			LandPos_y = LandPos.y;
			LandRayStart = transform.rotation * Vector3.back * (dis+2)+transform.position+transform.rotation * Vector3.up*50;
			if (Physics.Raycast(LandRayStart, Vector3.down, out hit, 100, LayerMask.GetMask("Ground"))) {
				LandPos_y=hit.point.y+0.5f;
			}
			if (Physics.Raycast(SpawnRayStart, Vector3.down, out hit2, 100, LayerMask.GetMask("Ground"))) {
				SpawnPos_y=hit2.point.y+0.5f;
			}
		}
		switch (GameGlobal.SceneName) {
		case "PVP":
			PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD();
			cmd.data["Event"] = "AddBall";
			cmd.data["ActorID"] = m_curActorBase.ActorID.ToString();
			cmd.data["Pos_X"] = SpawnPos.x.ToString();
			cmd.data["Pos_Y"] = SpawnPos_y.ToString();
			cmd.data["Pos_Z"] = SpawnPos.z.ToString();
			cmd.data["NewPos_X"] = LandPos.x.ToString();
			cmd.data["NewPos_Y"] = LandPos_y.ToString();
			cmd.data["NewPos_Z"] = LandPos.z.ToString();
			// The ball type comes from the globally selected GameGlobal.UseAddBallStr.
			cmd.data["BallType"] = GameGlobal.UseAddBallStr;
			WebSocketClient.Send(cmd);
			break;
		case "MiteVia_OnLinePVP_Team":
			PK_FPS_Global_CMD cmd1 = new PK_FPS_Global_CMD();
			cmd1.data["Event"] = "AddBall";
			cmd1.data["ActorID"] = m_curActorBase.ActorID.ToString();
			cmd1.data["Pos_X"] = SpawnPos.x.ToString();
			cmd1.data["Pos_Y"] = SpawnPos_y.ToString();
			cmd1.data["Pos_Z"] = SpawnPos.z.ToString();
			cmd1.data["NewPos_X"] = LandPos.x.ToString();
			cmd1.data["NewPos_Y"] = LandPos_y.ToString();
			cmd1.data["NewPos_Z"] = LandPos.z.ToString();
			cmd1.data["BallType"] = GameGlobal.UseAddBallStr;
			WebSocketClient.Send(cmd1);
			break;
		case "MiteVia_OnLinePVE":
			PK_FPS_Global_CMD cmd2 = new PK_FPS_Global_CMD();
			//触发分身
			float bossDistance=Vector3.Distance(GameGlobal.PVEBoss.transform.position,gameObject.transform.position);
			// Within 9 units of the boss, the spawn point is re-aimed along the direction to the
			// boss at the same reach distance.
			if(bossDistance<9)
			{
				Vector3 toBoss;
				toBoss=GameGlobal.PVEBoss.transform.position-gameObject.transform.position;
				toBoss.Normalize();
				
				dis = GetChangeLevel()+1;
				// toBoss is normalized, so the spawn point sits exactly dis units from the actor
				// toward the boss.
				SpawnPos=toBoss*dis;
				SpawnPos=SpawnPos+transform.position;

				SpawnPos_y = SpawnPos.y;
				SpawnRayStart=SpawnPos+transform.rotation * Vector3.up*50;
				hit = new RaycastHit();
				// This first ray reuses LandRayStart as computed before the boss aim, and only the
				// spawn point is re-aimed.
				if (Physics.Raycast(LandRayStart, Vector3.down, out hit, 100, LayerMask.GetMask("Ground"))
					&&Physics.Raycast(SpawnRayStart, Vector3.down, out hit2, 100, LayerMask.GetMask("Ground"))) {
					LandPos_y=hit.point.y+0.5f;
					SpawnPos_y=hit2.point.y+0.5f;
				}
				else
				{
					//当后面没有地面或者其他物体的时候就识别前面看看 前面能分身
					SpawnPos = transform.rotation * Vector3.back * dis+transform.position;
					LandPos = transform.position+transform.rotation * Vector3.back * (dis+2);
					SpawnPos_y = SpawnPos.y;
					SpawnRayStart = transform.rotation * Vector3.back * dis+transform.position+transform.rotation * Vector3.up*50;
					
					LandPos_y = LandPos.y;
					LandRayStart = transform.rotation * Vector3.back * (dis+2)+transform.position+transform.rotation * Vector3.up*50;
					if (Physics.Raycast(LandRayStart, Vector3.down, out hit, 100, LayerMask.GetMask("Ground"))) {
						LandPos_y=hit.point.y+0.5f;
					}
					if (Physics.Raycast(SpawnRayStart, Vector3.down, out hit2, 100, LayerMask.GetMask("Ground"))) {
						SpawnPos_y=hit2.point.y+0.5f;
					}
				}
			}
			cmd2.data["Event"] = "AddBall";
			cmd2.data["ActorID"] = m_curActorBase.ActorID.ToString();
			cmd2.data["Pos_X"] = SpawnPos.x.ToString();
			cmd2.data["Pos_Y"] = SpawnPos_y.ToString();
			cmd2.data["Pos_Z"] = SpawnPos.z.ToString();
			cmd2.data["NewPos_X"] = LandPos.x.ToString();
			cmd2.data["NewPos_Y"] = LandPos_y.ToString();
			cmd2.data["NewPos_Z"] = LandPos.z.ToString();
			cmd2.data["BallType"] = GameGlobal.UseAddBallStr;
			WebSocketClient.Send(cmd2);
			break;
			
			
			
		case "PVE":
			// Locally, spitting costs a flat 10 size, so 30 becomes 20. The ball prefab then moves
			// itself to the landing point through BallMove.
			gameObject.GetComponent<ActorBase>().BodySize -= 10;
			gameObject.GetComponent<ActorBase>().UpdateSubList();
			gameObject.GetComponent<ActorBase>().UpdateSpeed();
			GameObject go = Instantiate(Resources.Load("AddBall"), new Vector3(SpawnPos.x, SpawnPos_y, SpawnPos.z), Quaternion.identity) as GameObject;
			go.GetComponent<BallMove>().Pos = new Vector3(LandPos.x, LandPos_y, LandPos.z);
			go.GetComponent<BallMove>().IsMove = true;
			break;
		}
	}	
	// Update is called once per frame
	void LateUpdate()
	{
		// Only the real hero flushes the shared list.
		if (!IsRealHero)
			return;

		if (GameGlobal.MoveDataList.Count == 0)
			return;

		PK_FPS_Move_BRD brd = new PK_FPS_Move_BRD ();
		brd.list.AddRange (GameGlobal.MoveDataList);
		WebSocketClient.SendByte (brd);
		GameGlobal.MoveDataList.Clear ();
	}
	
	
	
	void Update () {
		//角色移动
		if (!IsRealHero) {
			// Joystick turning is applied only while no keyboard or gamepad axis is active.
			if(Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical")== 0)
			{
				gameObject.GetComponent<ActorBase>().curJoystick.UpdateTurnAndMove();
			}
			// IsMove and the animation change only on transitions of the global joystick flag.
			// Stopping also runs one last Move and resets OldRotY.
			if (ETCJoystick.UseGlobalAxis) {
				if (!IsMove) {
					IsMove = true;
					gameObject.GetComponent<ActorBase> ().ani.CrossFade ("Move");
				}
			} else {
				if (IsMove) {
					IsMove = false;
					OldRotY = 0;
					Move ();
					gameObject.GetComponent<ActorBase> ().ani.CrossFade ("Idle");
				}
			}
		}
		
		// Snaps the actor onto the Ground layer every frame. The ray starts 50 units above along
		// the actor's up axis and is cast 100 units down; if it misses, the height stays as is.
		Vector3 NewPos = transform.position+transform.rotation * Vector3.up*50;
		RaycastHit hit;
		hit = new RaycastHit();
		if (Physics.Raycast(NewPos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground"))) {
			transform.position=new Vector3(transform.position.x,hit.point.y,transform.position.z);
		}
		// Nothing is sent while the player's ID is 0.
		if (Hero.playerData._id == 0)
			return;
		
		if (!IsMove)
			return;
		UpdateCount++;
		if (UpdateCount == 2) {
			UpdateCount=1;
		}

		Move ();
		Vector3 v = transform.rotation.eulerAngles;
		// Rotation is compared as one-decimal strings, so turns smaller than about 0.05 degrees
		// leave OldRotY unchanged.
		if (v.y.ToString("#0.0") == OldRotY.ToString("#0.0")) {
			return;
		}
		OldRotY = transform.rotation.eulerAngles.y;
	}
	/// <summary>
	/// Throttles snapshots to one per SendMoveMaxTime of accumulated frame time; the timer resets
	/// after each send.
	/// </summary>
	void Move()
	{
		SendMoveTime += Time.deltaTime;
		if (SendMoveTime >= SendMoveMaxTime) {
			SendMove();
			SendMoveTime = 0;
		}
	}
	//UI的框
	public void MoveBegin()
	{
		IsMove = true;
		if (GetComponent<ActorBase>().ani != null) {
			if (IsFly) {
				GetComponent<ActorBase>().ani.CrossFade("Fly");
			}
			else
			{
				GetComponent<ActorBase>().ani.CrossFade("Move");
			}
		}
		ETCJoystick.UseGlobalAxis = true;
	}

	/// <summary>
	/// Movement stops only when GameGlobal.IsEndMove is already true; the flag is then set to true.
	/// A call made while the flag is false is skipped, but the next call stops. A snapshot is
	/// queued either way, so the final position and IsMove state are sent.
	/// </summary>
	public void MoveEnd()
	{
		OldRotY = 0;
		if (GameGlobal.IsEndMove) {
			if (GetComponent<ActorBase>().ani != null) {
				GetComponent<ActorBase>().ani.CrossFade("Idle");
			}
			ETCJoystick.UseGlobalAxis = false;
			IsMove = false;
		}
		GameGlobal.IsEndMove = true;
		SendMove();
	}
	/// <summary>
	/// Queues the current position, the raw rotation quaternion and IsMove. Nothing is sent until a
	/// real hero's LateUpdate flushes the list.
	/// </summary>
	public void SendMove()
	{
		MoveData md = new MoveData ();
		md.ActorID = GetComponent<ActorBase> ().ActorID;
		md.IsMove = IsMove;
		md.Pos_X = transform.position.x;
		md.Pos_Y = transform.position.y;
		md.Pos_Z = transform.position.z;
		md.Rot_X = transform.rotation.x;
		md.Rot_Y = transform.rotation.y;
		md.Rot_Z = transform.rotation.z;
		md.Rot_W = transform.rotation.w;
		GameGlobal.MoveDataList.Add (md);
	}
	//不用时击发此函数，或者禁用脚本
	Vector2 lastVector2 = Vector2.zero;
	/// <summary>
	/// Stores the new input only when its normalized direction differs at one decimal place. For
	/// example, (10, 0.2) normalizes to about (1.0, 0.0), the same as (1, 0), so it is ignored.
	/// </summary>
	public void OnMove(Vector2 value){
		float x1 = float.Parse (value.normalized.x.ToString("#0.0"));
		float y1 = float.Parse (value.normalized.y.ToString("#0.0"));
		float x2 = float.Parse (lastVector2.normalized.x.ToString("#0.0"));
		float y2 = float.Parse (lastVector2.normalized.y.ToString("#0.0"));
		if (x1 == x2 && y1 == y2) {
			return;
		}
		lastVector2 = value;
	}
	public void OnMoveSpeed(Vector2 speed){
	}
}
