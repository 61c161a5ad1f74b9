/*
 * Timed status whose Des sends a remove-object command for this actor when its skill-table
 * duration runs out.
 */
using UnityEngine;

public class Item_3 : Item_Base
{
    //技能等级
    [HideInInspector]
    public float SkillLevel;

    float SkillTime;

    void Start()
    {
        SkillTime = MiteVia.SkillParser.SkillDefInfos[MiteVia.SkillParser.WJZC_Skill_Slot1 + MiteVia.SkillParser.WJZC_Skill_Slot1_KillSpeed_1].SkillTime + MiteVia.SkillParser.SkillDefInfos[MiteVia.SkillParser.WJZC_Skill_Slot1_Level + MiteVia.SkillParser.WJZC_Skill_Slot1_KillSpeed_1].SkillTimeAdd * SkillLevel;
        // Invoke finds Des by name, so renaming Des stops the removal without a compile error.
        Invoke("Des", SkillTime);
    }

    void Update()
    {
    }

    public void Des()
    {
        WebSocketClient.Send(new FPS.PK_FPS_RemoveObj_CMD() { TargetActorID = GetComponent<ActorBase>().ActorID });
    }
}
