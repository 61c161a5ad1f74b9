/*
 * Drives one quick-skill slot button: UpdateItem lights as many cost dots as the skill at
 * SkillDefID needs, and UseItem tries to fire the skill held in quick slot Index. UseItem resolves
 * the slot through QuickSkillBag into SkillBag.items, looks up the SkillDef, and shows a short
 * popup instead when SkillBag.SkillPoint is below CostPoint. It then branches on
 * GameGlobal.SceneName. In the three networked scenes it sends a UseItem command through
 * WebSocketClient and leaves the points alone. In PVE it applies the effect locally, then records
 * the use, deducts the points and refreshes the battle UI.
 */
using UnityEngine;
using System.Collections.Generic;
using FPS;

/// <summary>
/// Holds no state of its own beyond the inspector fields, so UpdateItem and UseItem can be called
/// in any order; UseItem reads only Index, and UpdateItem reads only SkillDefID.
/// </summary>
public class UI_ItemUse : MonoBehaviour
{
    /// <summary>
    /// Key into SkillParser.SkillDefInfos that picks the skill whose cost UpdateItem draws; UseItem
    /// takes its skill from the bag instead.
    /// </summary>
    public int SkillDefID;
    /// <summary>
    /// Position in playerData.QuickSkillBag, not a skill id; -1 marks an unassigned slot, and
    /// UseItem does nothing while it holds that value.
    /// </summary>
    public int Index = -1;

    /// <summary>
    /// Cost indicator objects in display order; UpdateItem lights them from index 0 upward.
    /// </summary>
    public List<GameObject> DianList = new List<GameObject>();

    /// <summary>
    /// 更新技能条目
    /// </summary>
    public void UpdateItem()
    {
        // An unknown id leaves the dots exactly as they were, because the method returns before
        // touching any of them.
        if (!MiteVia.SkillParser.SkillDefInfos.ContainsKey(SkillDefID)) { return; }
        MiteVia.SkillDef NowSkillDef = MiteVia.SkillParser.SkillDefInfos[SkillDefID];
        // Each dot is switched off and then switched back on only when its index is below
        // CostPoint. With 5 dots and CostPoint 2, dots 0 and 1 show and 2 to 4 hide; a CostPoint
        // larger than the list simply lights every dot.
        for (int i = 0; i < DianList.Count; i++)
        {
            DianList[i].SetActive(false);
            if (i >= NowSkillDef.CostPoint) { continue; }
            DianList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Every lookup failure ends in a silent return, so the player gets feedback only from the
    /// popup for missing skill points or from the effect of a successful use.
    /// </summary>
    public void UseItem()
    {
        // 如果不能使用道具 返回
        if (!GameGlobal.CanUseItem) { return; }
        // 如果没有玩家对象 返回
        if (null==GameGlobal.curPlayerObj) { return; }
        // 如果索引不合法 返回
        if (-1 == Index) { return; }

        // Index must also be inside QuickSkillBag, because the next lookups index that list
        // directly.
        if (-1 == Index || Index >= MiteVia.Hero.playerData.QuickSkillBag.Count) { return; }

        // 我的本尊的机械id
        int MachineID = GameGlobal.curPlayerObj.GetComponent<ActorBase>().MachineDefID;
        // The player's machine id and the type of its starting skill are needed only by the PVP
        // branch, but a missing machine or skill definition blocks the use in every scene.
        if (!MiteVia.MachineParser.MachineDefInfos.ContainsKey(MachineID)) { return; }
        // 我的本尊的技能id
        int SID = MiteVia.MachineParser.MachineDefInfos[MachineID].InitSkillID[0];
        if (!MiteVia.SkillParser.SkillDefInfos.ContainsKey(SID)) { return; }
        string MySkillType = MiteVia.SkillParser.SkillDefInfos[SID].SkillType;

        // The quick slot stores a position in SkillBag.items, so the skill is found in two steps:
        // slot to bag position, then bag position to SkillData.DefId.
        int BagIndex = MiteVia.Hero.playerData.QuickSkillBag[Index];
        if (-1 == BagIndex || BagIndex >= MiteVia.Hero.playerData.SkillBag.items.Count) { return; }

        // 得到技能数据
        Common.SkillData UseSkillData = MiteVia.Hero.playerData.SkillBag.items[BagIndex];
        int skillDefID = UseSkillData.DefId;
        if (!MiteVia.SkillParser.SkillDefInfos.ContainsKey(skillDefID)) { return; }
        MiteVia.SkillDef NowSkillDef = MiteVia.SkillParser.SkillDefInfos[skillDefID];


        // The shortfall popup is the only user-visible refusal in this method; the later checks
        // return without any message.
        if (MiteVia.Hero.playerData.SkillBag.SkillPoint < NowSkillDef.CostPoint)
        {
            // The popup prefab is loaded from Resources by path each time, and its label is
            // overwritten with this message.
            GameObject BuySuccessObj = Instantiate(Resources.Load("Prefab/UI/UI_BuySucceed")) as GameObject;
            BuySuccessObj.GetComponent<UI_BuySucceed>().CurLabel.text = "技能点不够，无法使用";
            // Passing 0.5 seconds to Destroy schedules the popup's removal, so the message shows
            // briefly with no further code.
            Destroy(BuySuccessObj, 0.5f);
            return;
        }

        if (MiteVia.Hero.playerData.SkillBag.SkillPoint <= 0) { return; }

       // The scene name is compared as an exact string, so a scene that matches none of the four
       // names falls through with nothing sent, spent or recorded.
       if (GameGlobal.SceneName == "MiteVia_OnLinePVE")
       {
           // Types 1, 2 and 8 are sent only when the player does not already carry the matching
           // Item component, so a second press while that component is present is ignored.
           switch (NowSkillDef.SkillType)
           {
               case "1":
                   {
                       if (null == GameGlobal.curPlayerObj.GetComponent<Item_1>())
                       {
                           // The player's own actor id goes into both ActorID and TargetActorID,
                           // and the slot number Index goes in ItemIndex rather than the skill id,
                           // so the receiver resolves the skill from the slot.
                           PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                           ser_cmd.data["Event"] = "UseItem";
                           ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["ItemIndex"] = Index.ToString();
                           WebSocketClient.Send(ser_cmd);
                       }
                   }
                   break;
               case "2":
                   {
                       if (null == GameGlobal.curPlayerObj.GetComponent<Item_2>())
                       {
                           PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                           ser_cmd.data["Event"] = "UseItem";
                           ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["ItemIndex"] = Index.ToString();
                           WebSocketClient.Send(ser_cmd);
                       }
                   }
                   break;
               case "8":
                   {
                       if (null == GameGlobal.curPlayerObj.GetComponent<Item_8>())
                       {
                           PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                           ser_cmd.data["Event"] = "UseItem";
                           ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["ItemIndex"] = Index.ToString();
                           WebSocketClient.Send(ser_cmd);
                       }
                   }
                   break;
               case "3":
                   {
                       // Rotating Vector3.back by the player's rotation gives a point 4 units
                       // behind the player; for a player at the origin with no rotation, TPos is
                       // (0, 0, -4).
                       Vector3 PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.back * 4;
                       Vector3 TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                       float Pos_Y = TPos.y;
                       // The probe starts 50 units above TPos along the player's own up axis and
                       // casts 100 units down on the Ground layer. In the example above it runs
                       // from y 50 to y -50, and only its hit height is kept.
                       Vector3 Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                       RaycastHit hit = new RaycastHit();
                       if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                       {
                           Pos_Y = hit.point.y;
                       }
                       else
                       {
                           // Without ground behind the player, the same probe is tried 4 units in
                           // front. If that also misses, Pos_Y keeps the front point's own height.
                           PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.forward * 4;
                           TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                           Pos_Y = TPos.y;
                           Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                           if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                           {
                               Pos_Y = hit.point.y;
                           }
                       }
                       PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                       ser_cmd.data["Event"] = "UseItem";
                       ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["ItemIndex"] = Index.ToString();
                       // X and Z always come from TPos, with only the height taken from the ray
                       // hit, and all three travel as strings.
                       ser_cmd.data["Pos_X"] = TPos.x.ToString();
                       ser_cmd.data["Pos_Y"] = Pos_Y.ToString();
                       ser_cmd.data["Pos_Z"] = TPos.z.ToString();
                       WebSocketClient.Send(ser_cmd);

                       // The release sound plays locally right after sending and does not wait for
                       // any reply.
                       if (GameGlobal.Sound)
                       {
                           AudioClip audio1 = Resources.Load("Prefab/Sound/炸弹释放") as AudioClip;
                           GameGlobal.PlayClipAtPoint(audio1, 1);
                       }
                   }
                   break;
               default:
                   {
                       // 如果技能是选择性技能 打开UI
                       NewUseSkill UseSkillObj = FindObjectOfType<NewUseSkill>();
                       // Skill types without a case here open the NewUseSkill chooser and pass it
                       // this slot Index; the chooser sends nothing from this method. If no
                       // chooser exists in the scene, the press does nothing.
                       if (null != UseSkillObj)
                       {
                           UseSkillObj.Obj.SetActive(true);
                           UseSkillObj.Index = Index;
                           GameGlobal.SKillJoystick.SetActive(true);
                       }
                   }
                   break;
           }
       }
       else if (GameGlobal.SceneName == "MiteVia_OnLinePVP_Team")
       {
           // The team scene uses a 2-unit offset for type 3, adds its own cases 51, 52 and 53, and
           // blocks types 2 and 8 when either the plain or the team variant of the component is
           // already present.
           switch (NowSkillDef.SkillType)
           {
               case "1":
                   {
                       if (null == GameGlobal.curPlayerObj.GetComponent<Item_1>())
                       {
                           PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                           ser_cmd.data["Event"] = "UseItem";
                           ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["ItemIndex"] = Index.ToString();
                           WebSocketClient.Send(ser_cmd);
                       }
                   }
                   break;
               case "2":
                   {
                       // Both components must be absent; having either one of them is enough to
                       // skip sending.
                       if (null == GameGlobal.curPlayerObj.GetComponent<Item_2>() &&
                           null == GameGlobal.curPlayerObj.GetComponent<Item_Team_1>())
                       {
                           PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                           ser_cmd.data["Event"] = "UseItem";
                           ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["ItemIndex"] = Index.ToString();
                           WebSocketClient.Send(ser_cmd);
                       }
                   }
                   break;
               case "8":
                   {
                       if (null == GameGlobal.curPlayerObj.GetComponent<Item_8>() &&
                           null == GameGlobal.curPlayerObj.GetComponent<Item_Team_2>())
                       {
                           PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                           ser_cmd.data["Event"] = "UseItem";
                           ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                           ser_cmd.data["ItemIndex"] = Index.ToString();
                           WebSocketClient.Send(ser_cmd);
                       }
                   }
                   break;
               case "3":
                   {
                       Vector3 PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.back * 2;
                       Vector3 TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                       float Pos_Y = TPos.y;
                       Vector3 Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                       RaycastHit hit = new RaycastHit();
                       if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                       {
                           Pos_Y = hit.point.y;
                       }
                       else
                       {
                           PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.forward * 2;
                           TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                           Pos_Y = TPos.y;
                           Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                           if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                           {
                               Pos_Y = hit.point.y;
                           }
                       }
                       PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                       ser_cmd.data["Event"] = "UseItem";
                       ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["ItemIndex"] = Index.ToString();
                       ser_cmd.data["Pos_X"] = TPos.x.ToString();
                       ser_cmd.data["Pos_Y"] = Pos_Y.ToString();
                       ser_cmd.data["Pos_Z"] = TPos.z.ToString();
                       WebSocketClient.Send(ser_cmd);

                       if (GameGlobal.Sound)
                       {
                           AudioClip audio1 = Resources.Load("Prefab/Sound/炸弹释放") as AudioClip;
                           GameGlobal.PlayClipAtPoint(audio1, 1);
                       }
                   }
                   break;
               // Types 51, 52 and 53 send unconditionally: no component check is made before
               // sending.
               case "51":
                   {
                       PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                       ser_cmd.data["Event"] = "UseItem";
                       ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["ItemIndex"] = Index.ToString();
                       WebSocketClient.Send(ser_cmd);

                   }
                   break;
               case "52":
                   {
                       PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                       ser_cmd.data["Event"] = "UseItem";
                       ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["ItemIndex"] = Index.ToString();
                       WebSocketClient.Send(ser_cmd);
                   }
                   break;
               case "53":
                   {
                       PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                       ser_cmd.data["Event"] = "UseItem";
                       ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                       ser_cmd.data["ItemIndex"] = Index.ToString();
                       WebSocketClient.Send(ser_cmd);
                   }
                   break;
               default:
                   {
                       // 如果技能是选择性技能 打开UI
                       NewUseSkill UseSkillObj = FindObjectOfType<NewUseSkill>();
                       if (null != UseSkillObj)
                       {
                           UseSkillObj.Obj.SetActive(true);
                           UseSkillObj.Index = Index;
                           GameGlobal.SKillJoystick.SetActive(true);
                       }
                   }
                   break;
           }
       }
        else if (GameGlobal.SceneName == "PVP")
        {
            // PVP matches the online PVE cases except that types 1, 2, 3 and 8 may carry an extra
            // SkillLevel field.
            switch (NowSkillDef.SkillType)
            {
                case "1":
                    {
                        if (null == GameGlobal.curPlayerObj.GetComponent<Item_1>())
                        {
                            PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                            // SkillLevel is added only when the used skill has the same type as
                            // the machine's first starting skill, and it carries the level of the
                            // player's machine data. If that machine data is missing, the method
                            // returns without sending anything.
                            if (MySkillType == NowSkillDef.SkillType)
                            {
                                if (!MiteVia.Hero.playerData.MachineDataList.ContainsKey(MachineID)) { return; }
                                ser_cmd.data["SkillLevel"] = MiteVia.Hero.playerData.MachineDataList[MachineID].Level.ToString();
                            }
                            ser_cmd.data["Event"] = "UseItem";
                            ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                            ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                            ser_cmd.data["ItemIndex"] = Index.ToString();
                            WebSocketClient.Send(ser_cmd);
                        }
                    }
                    break;
                case "2":
                    {
                        if (null == GameGlobal.curPlayerObj.GetComponent<Item_2>())
                        {
                            PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                            if (MySkillType == NowSkillDef.SkillType)
                            {
                                if (!MiteVia.Hero.playerData.MachineDataList.ContainsKey(MachineID)) { return; }
                                ser_cmd.data["SkillLevel"] = MiteVia.Hero.playerData.MachineDataList[MachineID].Level.ToString();
                            }
                            ser_cmd.data["Event"] = "UseItem";
                            ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                            ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                            ser_cmd.data["ItemIndex"] = Index.ToString();
                            WebSocketClient.Send(ser_cmd);
                        }
                    }
                    break;
                case "8":
                    {
                        if (null == GameGlobal.curPlayerObj.GetComponent<Item_8>())
                        {
                            PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                            if (MySkillType == NowSkillDef.SkillType)
                            {
                                if (!MiteVia.Hero.playerData.MachineDataList.ContainsKey(MachineID)) { return; }
                                ser_cmd.data["SkillLevel"] = MiteVia.Hero.playerData.MachineDataList[MachineID].Level.ToString();
                            }
                            ser_cmd.data["Event"] = "UseItem";
                            ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                            ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                            ser_cmd.data["ItemIndex"] = Index.ToString();
                            WebSocketClient.Send(ser_cmd);
                        }
                    }
                    break;
                case "3":
                    {
                        // Same ground probe as the online PVE case, with a 2-unit offset instead
                        // of 4.
                        Vector3 PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.back * 2;
                        Vector3 TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                        float Pos_Y = TPos.y;
                        Vector3 Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                        {
                            Pos_Y = hit.point.y;
                        }
                        else
                        {
                            PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.forward * 2;
                            TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                            Pos_Y = TPos.y;
                            Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                            if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                            {
                                Pos_Y = hit.point.y;
                            }
                        }
                        PK_FPS_Global_CMD ser_cmd = new PK_FPS_Global_CMD();
                        // The SkillLevel check comes after the probe, so a missing machine entry
                        // aborts only after the ray casts have run, and before the command and
                        // sound.
                        if (MySkillType == NowSkillDef.SkillType)
                        {
                            if (!MiteVia.Hero.playerData.MachineDataList.ContainsKey(MachineID)) { return; }
                            ser_cmd.data["SkillLevel"] = MiteVia.Hero.playerData.MachineDataList[MachineID].Level.ToString();
                        }
                        ser_cmd.data["Event"] = "UseItem";
                        ser_cmd.data["ActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                        ser_cmd.data["TargetActorID"] = GameGlobal.curPlayerObj.GetComponent<ActorBase>().ActorID.ToString();
                        ser_cmd.data["ItemIndex"] = Index.ToString();
                        ser_cmd.data["Pos_X"] = TPos.x.ToString();
                        ser_cmd.data["Pos_Y"] = Pos_Y.ToString();
                        ser_cmd.data["Pos_Z"] = TPos.z.ToString();
                        WebSocketClient.Send(ser_cmd);

                        if (GameGlobal.Sound)
                        {
                            AudioClip audio1 = Resources.Load("Prefab/Sound/炸弹释放") as AudioClip;
                            GameGlobal.PlayClipAtPoint(audio1, 1);
                        }
                    }
                    break;
                default:
                    {
                        // 如果技能是选择性技能 打开UI
                        NewUseSkill UseSkillObj = FindObjectOfType<NewUseSkill>();
                        if (null != UseSkillObj)
                        {
                            UseSkillObj.Obj.SetActive(true);
                            UseSkillObj.Index = Index;
                            GameGlobal.SKillJoystick.SetActive(true);
                        }
                    }
                    break;
            }
        }
        else if(GameGlobal.SceneName=="PVE")
        {
            // 如果点数大于等于道具所需
            if (MiteVia.Hero.playerData.SkillBag.SkillPoint < NowSkillDef.CostPoint) { return; }
            // Offline use acts directly on the scene, and it is the only branch that spends points
            // and counts uses.
            switch (NowSkillDef.SkillType)
            {
                case "1":
                    {
                        // Returning here skips the counting and deduction below, so a press while
                        // the component is already present is free.
                        if (null != GameGlobal.curPlayerObj.GetComponent<Item_1>()) { return; }
                        GameGlobal.curPlayerObj.AddComponent<Item_1>();
                    }
                    break;
                case "2":
                    {
                        if (null != GameGlobal.curPlayerObj.GetComponent<Item_2>()) { return; }
                        GameGlobal.curPlayerObj.AddComponent<Item_2>();
                    }
                    break;
                case "8":
                    {
                        if (null != GameGlobal.curPlayerObj.GetComponent<Item_8>()) { return; }
                        GameGlobal.curPlayerObj.AddComponent<Item_8>();
                    }
                    break;
                case "3":
                    {
                        // Finds the ground point 2 units behind the player, falling back to 2
                        // units in front, as the networked branches do.
                        Vector3 PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.back * 2;
                        Vector3 TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                        float Pos_Y = TPos.y;
                        Vector3 Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                        {
                            Pos_Y = hit.point.y;
                        }
                        else
                        {
                            PPos = GameGlobal.curPlayerObj.transform.rotation * Vector3.forward * 2;
                            TPos = GameGlobal.curPlayerObj.transform.position + PPos;
                            Pos_Y = TPos.y;
                            Pos = TPos + GameGlobal.curPlayerObj.transform.rotation * Vector3.up * 50;
                            if (Physics.Raycast(Pos, Vector3.down, out hit, 100, LayerMask.GetMask("Ground")))
                            {
                                Pos_Y = hit.point.y;
                            }
                        }
                        // The spawned object is placed at TPos with the probed height and no
                        // rotation.
                        Instantiate(Resources.Load("Out_Item_3"), new Vector3(TPos.x, Pos_Y, TPos.z), Quaternion.identity);
                    }
                    break;
                default:
                    // A skill aimed at another player has no use here, so it is neither counted
                    // nor paid.
                    return;
            }

            // 记录技能使用次数
            if (!GameGlobal.UseSkillList.ContainsKey(skillDefID)) { GameGlobal.UseSkillList[skillDefID] = 1; }
            else { GameGlobal.UseSkillList[skillDefID]++; }


            // The tutorial check runs after the use is counted, so it can see the updated count.
            GameGlobal.CheckTeach(19);

            // 扣除消耗的技能点
            MiteVia.Hero.playerData.SkillBag.SkillPoint -= NowSkillDef.CostPoint;
            // 更新界面
            FindObjectOfType<UI_Battle>().ShowItem();
            // 检测游戏是否结束
            GameGlobal.CheckEnd();

        }
    }
}
