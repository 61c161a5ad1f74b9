/*
 * Handles the release of a dragged quick-bar item. It raycasts from the mouse onto the Ground
 * layer, gathers colliders within 4 units of the hit point, and uses the skill in the slot given
 * by Index on a suitable OtherPlayer or Boss in range. The skill is looked up through the player's
 * QuickSkillBag and SkillBag and checked against SkillParser and MachineParser definitions and the
 * player's skill points. It is then applied in the way chosen by GameGlobal.SceneName: a local
 * ZhadanFly projectile, a UseItem command over WebSocketClient, or an Item component added to the
 * target. Every exit path calls base.OnDragDropRelease exactly once, so the base drag handling
 * always runs after the skill logic.
 */
using UnityEngine;
using Common;
using Stores;
using MiteVia;
using MsgStore = Network.MsgStore;
using FPS;

/// <summary>
/// Example drag and drop item.
/// </summary>

public class DragDropItem : UIDragDropItem
{
	/// <summary>
	/// 快捷栏中的索引
	/// </summary>
	public int Index = -1;


	/// <summary>
	/// When the item is dropped on the ground, the quick-bar skill is used on a nearby enemy or boss.
	/// </summary>
	
	protected override void OnDragDropRelease (GameObject surface)
	{

		// The ray starts at the mouse position, and the raycast only hits Ground-layer colliders
		// within 100 units, so a drop anywhere else skips straight to the final base call.
		var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 100, 1 << LayerMask.NameToLayer ("Ground"))) {
			// Every collider within a 4-unit radius of the ground point is a candidate; the loop
			// below filters them by tag.
			Collider[] cd = Physics.OverlapSphere (hit.point, 4f);

			// An Index of -1 marks an item that is not bound to a quick-bar slot, so only the base
			// drop handling runs.
			if (Index == -1) {
				base.OnDragDropRelease (surface);
				return;
			}
			
			// Index must also address an existing slot; an index equal to or above the
			// QuickSkillBag count ends here.
			if (Index == -1 || Index >= MiteVia.Hero.playerData.QuickSkillBag.Count) {
				base.OnDragDropRelease (surface);
				return;
			}
			
			// The quick-bar slot holds a grid id, which is the key into SkillBag.items for this
			// skill's data.
			int _gridId = MiteVia.Hero.playerData.QuickSkillBag [Index];
			
			SkillData skillData = MiteVia.Hero.playerData.SkillBag.items [_gridId];
			
			//判断是否有该类技能
			int skillDefId = skillData.DefId;
			// The skill's DefId must have a definition, because its CostPoint and SkillType drive
			// every branch below.
			if(!SkillParser.SkillDefInfos.ContainsKey(skillDefId)) 
			{
				base.OnDragDropRelease (surface);
				return;
			}

			// The player's machine must also be defined, because the first of its InitSkillID
			// entries gives machineSkillType, which the PVP branches compare with the dragged
			// skill's type.
			int machineDefId = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().MachineDefID;
			if(!MachineParser.MachineDefInfos.ContainsKey(machineDefId)){
				base.OnDragDropRelease (surface);
				return;
			} 
			int skillId = MachineParser.MachineDefInfos[machineDefId].InitSkillID[0];
			if(!SkillParser.SkillDefInfos.ContainsKey(skillId)) 
			{
				base.OnDragDropRelease (surface);
				return;
			}
			// For example, if the machine's initial skill has type "5" and the dragged skill is
			// also type "5", the PVP branch takes SkillLevel from that machine's Level in
			// MachineDataList.
			string machineSkillType = SkillParser.SkillDefInfos [skillId].SkillType;
			SkillDef skillDef = SkillParser.SkillDefInfos[skillDefId];
			// With too few points, a message saying there are not enough skill points is shown for
			// 0.5 seconds, but the method does not return; the point check inside the loop then
			// rejects every collider, so the drop ends in the final base call.
			if(MiteVia.Hero.playerData.SkillBag.SkillPoint < skillDef.CostPoint){
				GameObject _go2 = (GameObject)Instantiate(Resources.Load("Prefab/UI/UI_BuySucceed"));
				_go2.GetComponent<UI_BuySucceed>().CurLabel.text = "技能点不够，无法使用";
				Destroy(_go2,0.5f);
			}
			foreach (Collider other in cd) {
				// Only OtherPlayer or Boss colliders are targets. In the online and PVP modes, the
				// first one that passes the checks is used and the method returns; in PVE the loop
				// goes on to the next collider.
				if (other.tag == "OtherPlayer" || other.tag == "Boss") {
					// When GameGlobal.CanUseItem is false, no collider is acted on.
					if (GameGlobal.CanUseItem) {
						// Points are checked per collider because the PVE branch deducts CostPoint
						// inside the loop. For example, with 5 points and a cost of 2, the count
						// goes 5, 3, 1, so at most two targets in range are affected.
						if (Index < MiteVia.Hero.playerData.QuickSkillBag.Count && MiteVia.Hero.playerData.SkillBag.SkillPoint >= skillDef.CostPoint) {
							ActorBase model = other.GetComponent<ActorBase> ();
							// The scene name picks the mode; a name matching none of the cases
							// does nothing for this collider.
							switch (GameGlobal.SceneName) {
							case "MiteVia_OnLinePVE":
								if (MiteVia.Hero.playerData.SkillBag.SkillPoint < skillDef.CostPoint) {
									base.OnDragDropRelease (surface);
									return;
								}
								
								// Type "5" and "9" skills spawn a ZhadanFly projectile locally;
								// any other type is sent as a UseItem command.
								switch (skillDef.SkillType) {
								case "5":
									// The spawn point is two units along the player's rotated up
									// axis; for example, an unrotated player at (0, 0, 0) spawns
									// it at (0, 2, 0).
									Vector3 offset1 = GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 2;
									//相对位置	
									Vector3 pos1 = GameGlobal.curPlayerObj.transform.position + offset1;
									GameObject go1 = (GameObject)Resources.Load ("Prefab/Effect/Effect_skill_zhadan");
									
									GameObject bullet1 = Instantiate (go1, pos1, Quaternion.identity) as GameObject;
									// The projectile is given the target's and caster's ActorIDs,
									// the quick-bar Index and the target object, so it carries
									// what it needs after this method returns.
									bullet1.GetComponent<ZhadanFly> ().TargetActorID = model.ActorID;
									bullet1.GetComponent<ZhadanFly> ().Index = Index;
									bullet1.GetComponent<ZhadanFly> ().target = other.gameObject;
									bullet1.GetComponent<ZhadanFly> ().ActorID = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID;
									bullet1.GetComponent<ZhadanFly> ().SkillName = "Effect_skill_zhadan";
									base.OnDragDropRelease (surface);
						
									return;
								case "9":
									//自己的面前生成水球
									Vector3 offset = GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 2;
									//相对位置
									Vector3 pos = GameGlobal.curPlayerObj.transform.position + offset;
									
									GameObject go = (GameObject)Resources.Load ("Prefab/Effect/Effect_shuiqiutuowei");
						
									GameObject bullet = Instantiate (go, pos, Quaternion.identity) as GameObject;
						
									bullet.GetComponent<ZhadanFly> ().TargetActorID = model.ActorID;
									bullet.GetComponent<ZhadanFly> ().Index = Index;
									bullet.GetComponent<ZhadanFly> ().target = other.gameObject;
									bullet.GetComponent<ZhadanFly> ().ActorID = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID;
									base.OnDragDropRelease (surface);
									AudioClip c = Resources.Load ("Prefab/Sound/水泡使用") as AudioClip;
									GameGlobal.PlayClipAtPoint (c, 1f);
									return;
								default:
									// The command carries only strings: the target ActorID, the
									// caster ActorID and the quick-bar index.
									PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD ();
									cmd.data ["Event"] = "UseItem";
									cmd.data ["TargetActorID"] = model.ActorID.ToString ();
									cmd.data ["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID.ToString ();
									cmd.data ["ItemIndex"] = Index.ToString ();
									WebSocketClient.Send (cmd);
									base.OnDragDropRelease (surface);
									return;
								}
							case "MiteVia_OnLinePVP_Team":
								if (MiteVia.Hero.playerData.SkillBag.SkillPoint < skillDef.CostPoint) {
									base.OnDragDropRelease (surface);
									return;
								}
								// In team PVP, a target on the caster's own team is refused, and
								// the drop ends without trying other colliders.
								if (GameGlobal.curPlayerObj.GetComponent<ActorBase> ().Team == model.Team) {
									base.OnDragDropRelease (surface);
									return;
								}
								switch (skillDef.SkillType) {
								case "5":
									
									Vector3 offset1 = GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 2;
									//相对位置	
									Vector3 pos1 = GameGlobal.curPlayerObj.transform.position + offset1;
									GameObject go1 = (GameObject)Resources.Load ("Prefab/Effect/Effect_skill_zhadan");
									
									GameObject bullet1 = Instantiate (go1, pos1, Quaternion.identity) as GameObject;
									// ActorID is set to the target's id and then to the caster's,
									// and TargetActorID is read from the collider's own ActorBase,
									// so the final values match the online PVE branch.
									bullet1.GetComponent<ZhadanFly> ().ActorID = model.ActorID;
									bullet1.GetComponent<ZhadanFly> ().Index = Index;
									bullet1.GetComponent<ZhadanFly> ().target = other.gameObject;
									bullet1.GetComponent<ZhadanFly> ().SkillName = "Effect_skill_zhadan";
									
									bullet1.GetComponent<ZhadanFly> ().ActorID = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID;
									
									bullet1.GetComponent<ZhadanFly> ().TargetActorID = other.gameObject.GetComponent<ActorBase> ().ActorID;
									base.OnDragDropRelease (surface);
						
									return;
								case "9":
									

									//自己的面前生成水球
									Vector3 offset = GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 2;
									//相对位置
									Vector3 pos = GameGlobal.curPlayerObj.transform.position + offset;
									
									GameObject go = (GameObject)Resources.Load ("Prefab/Effect/Effect_shuiqiutuowei");
						
									GameObject bullet = Instantiate (go, pos, Quaternion.identity) as GameObject;
									bullet.GetComponent<ZhadanFly> ().ActorID = model.ActorID;
									bullet.GetComponent<ZhadanFly> ().Index = Index;
									bullet.GetComponent<ZhadanFly> ().target = other.gameObject;
									bullet.GetComponent<ZhadanFly> ().ActorID = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID;
									
									bullet.GetComponent<ZhadanFly> ().TargetActorID = other.gameObject.GetComponent<ActorBase> ().ActorID;
									base.OnDragDropRelease (surface);
									AudioClip c = Resources.Load ("Prefab/Sound/水泡使用") as AudioClip;
									GameGlobal.PlayClipAtPoint (c, 1f);
									return;
								default:
									PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD ();
									cmd.data ["Event"] = "UseItem";
									cmd.data ["TargetActorID"] = model.ActorID.ToString ();
									cmd.data ["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID.ToString ();
									cmd.data ["ItemIndex"] = Index.ToString ();
									WebSocketClient.Send (cmd);
									base.OnDragDropRelease (surface);
									return;
								}

								
							case "PVP":
								if (MiteVia.Hero.playerData.SkillBag.SkillPoint < skillDef.CostPoint) {
									base.OnDragDropRelease (surface);
									return;
								}
								switch (skillDef.SkillType) {
								case "5":
									
									Vector3 offset1 = GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 2;
									//相对位置	
									Vector3 pos1 = GameGlobal.curPlayerObj.transform.position + offset1;
									GameObject go1 = (GameObject)Resources.Load ("Prefab/Effect/Effect_skill_zhadan");
									
									GameObject bullet1 = Instantiate (go1, pos1, Quaternion.identity) as GameObject;
									// When the dragged skill shares the machine's skill type, its
									// level comes from the player's machine data. Without a
									// MachineDataList entry for the machine, the freshly spawned
									// projectile is destroyed and nothing is used.
									if (machineSkillType == skillDef.SkillType) {
									    if (!MiteVia.Hero.playerData.MachineDataList.ContainsKey(machineDefId)){
									        Destroy (bullet1);
									        base.OnDragDropRelease (surface);
									        return;
									    }
										bullet1.GetComponent<ZhadanFly> ().SkillLevel = MiteVia.Hero.playerData.MachineDataList[machineDefId].Level;
									}
									bullet1.GetComponent<ZhadanFly> ().ActorID = model.ActorID;
									bullet1.GetComponent<ZhadanFly> ().Index = Index;
									bullet1.GetComponent<ZhadanFly> ().target = other.gameObject;
									bullet1.GetComponent<ZhadanFly> ().SkillName = "Effect_skill_zhadan";
									
									bullet1.GetComponent<ZhadanFly> ().ActorID = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID;
									
									bullet1.GetComponent<ZhadanFly> ().TargetActorID = other.gameObject.GetComponent<ActorBase> ().ActorID;
									base.OnDragDropRelease (surface);
									return;
								case "9":
									
									//自己的面前生成水球
									Vector3 offset = GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 2;
									//相对位置
									Vector3 pos = GameGlobal.curPlayerObj.transform.position + offset;
									
									GameObject go = (GameObject)Resources.Load ("Prefab/Effect/Effect_shuiqiutuowei");
						
									GameObject bullet = Instantiate (go, pos, Quaternion.identity) as GameObject;
									if (machineSkillType == skillDef.SkillType) {
									    if (!MiteVia.Hero.playerData.MachineDataList.ContainsKey(machineDefId)){
									        Destroy (bullet);
									        base.OnDragDropRelease (surface);
									        return;
									    }
										bullet.GetComponent<ZhadanFly> ().SkillLevel = MiteVia.Hero.playerData.MachineDataList[machineDefId].Level;
									}
									bullet.GetComponent<ZhadanFly> ().ActorID = model.ActorID;
									bullet.GetComponent<ZhadanFly> ().Index = Index;
									bullet.GetComponent<ZhadanFly> ().target = other.gameObject;
									bullet.GetComponent<ZhadanFly> ().ActorID = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID;
									
									bullet.GetComponent<ZhadanFly> ().TargetActorID = other.gameObject.GetComponent<ActorBase> ().ActorID;
									base.OnDragDropRelease (surface);
						
									AudioClip c = Resources.Load ("Prefab/Sound/水泡使用") as AudioClip;
									GameGlobal.PlayClipAtPoint (c, 1f);
									return;
								default:
									PK_FPS_Global_CMD cmd = new PK_FPS_Global_CMD ();
									// The command gets a SkillLevel entry only under the same
									// machine-type match; otherwise it carries no level.
									if (machineSkillType == skillDef.SkillType) {
									    if (!MiteVia.Hero.playerData.MachineDataList.ContainsKey(machineDefId)){
									        base.OnDragDropRelease (surface);
									        return;
									    }
							        	cmd.data ["SkillLevel"] = MiteVia.Hero.playerData.MachineDataList[machineDefId].Level.ToString ();
									}
						
									cmd.data ["Event"] = "UseItem";
									cmd.data ["TargetActorID"] = model.ActorID.ToString ();
									cmd.data ["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase> ().ActorID.ToString ();
									cmd.data ["ItemIndex"] = Index.ToString ();
									WebSocketClient.Send (cmd);
									base.OnDragDropRelease (surface);
									return;
								}
							case "PVE":
								// Offline PVE applies skills directly by adding an Item component
								// to the target. Types other than 4, 5, 6, 7 and 9 add no
								// component but still run the bookkeeping after the switch.
								switch (skillDef.SkillType) {
								case "4":
									// If the target already has Item_1, that component is shredded
									// and removed instead, and the method returns before points
									// are spent or the use is counted. DestroyImmediate removes it
									// at once, whereas Destroy would leave it until the end of the
									// frame.
									if(model.GetComponent<Item_1>() != null)
									{
										model.GetComponent<Item_1>().Shred();
										DestroyImmediate(model.GetComponent<Item_1>());
										base.OnDragDropRelease (surface);
										return;
									}
									model.gameObject.AddComponent<Item_4>();
									break;
								case "5":
									if(model.GetComponent<Item_1>() != null)
									{
										model.GetComponent<Item_1>().Shred();
										DestroyImmediate(model.GetComponent<Item_1>());
										base.OnDragDropRelease (surface);
										return;
									}
									model.gameObject.AddComponent<Item_5>();
									break;
								case "6":
									if(model.GetComponent<Item_1>() != null)
									{
										model.GetComponent<Item_1>().Shred();
										DestroyImmediate(model.GetComponent<Item_1>());
										base.OnDragDropRelease (surface);
										return;
									}
									model.gameObject.AddComponent<Item_6>();
									break;
								case "7":
									if(model.GetComponent<Item_1>() != null)
									{
										model.GetComponent<Item_1>().Shred();
										DestroyImmediate(model.GetComponent<Item_1>());
										base.OnDragDropRelease (surface);
										return;
									}
									model.gameObject.AddComponent<Item_7>();
									break;
								case "9":
									if(model.GetComponent<Item_1>() != null)
									{
										model.GetComponent<Item_1>().Shred();
										DestroyImmediate(model.GetComponent<Item_1>());
										base.OnDragDropRelease (surface);
										AudioClip c = Resources.Load ("Prefab/Sound/水泡使用") as AudioClip;
										GameGlobal.PlayClipAtPoint (c, 1f);
										return;
									}
									model.gameObject.AddComponent<Item_9>();
									break;
								}
								
								// UseSkillList counts uses per skill definition, starting at 1 on
								// first use.
								if (!GameGlobal.UseSkillList.ContainsKey(skillDefId)) {
									GameGlobal.UseSkillList [skillDefId] = 1;
								} else {
									GameGlobal.UseSkillList [skillDefId]++;
								}

								// After counting, CheckTeach runs with 19, CostPoint is deducted,
								// the battle UI refreshes its items and the end check runs. The
								// break then leaves only the scene switch, so the next collider in
								// range is tried.
								GameGlobal.CheckTeach(19);
								
								MiteVia.Hero.playerData.SkillBag.SkillPoint-=skillDef.CostPoint;
								GameObject.FindObjectOfType<UI_Battle>().ShowItem();
								GameGlobal.CheckEnd();
								break;
							}
						}
					}
					
				}
			}

		}
		// This is reached when nothing returned earlier: no ground hit, no qualifying collider,
		// CanUseItem false, an unknown scene name, or the PVE loop finishing.
		base.OnDragDropRelease (surface);
	}
}
