/*
 * Plain data holder for AI numbers: health, chase and attack distances, timers, targets and skill
 * ids. It also has two helpers: one pushes Hp to the battle UI, the other picks a random pair of
 * skill ids.
 */
using UnityEngine;
using System.Collections.Generic;


public class StateMachineInfo : MonoBehaviour
{
    public float Hp = 100;
    public float MaxHp = 120;
    public float ChaseDistance = 4;
    public float Distance;
    public float MoveSpeed = 5;
    public float AttackDistance = 2;
    public float AttackConstTimer = 1;
    public float DeadConstTimer = 3;

    public int[] Skill = new int[3];
    [HideInInspector]
    public float AttackTimer;
    [HideInInspector]
    public float DeadTimer;
    public int BodySize;


    [HideInInspector]
    public GameObject targetPlayer;
    public int targetBodySize;
    public bool IsMove = true;
    public GameObject Body;


    public List<int> AttackSkillList = new List<int>();

    public List<GameObject> EatBodyList;
    public GameObject EattargetPlayer;//暂存被吞噬物
    public int ItemNum;//暂存吞噬的车身
    public UI_Battle Battle;

    public void UpdateHp()
    {
        Hp = Mathf.Max(0, Hp);
        
        // Hp is clamped at 0 and shown against a fixed 1000 rather than MaxHp, so Hp 250 shows
        // "250/1000" with the slider at 0.25. GameGlobal.UI_BattleObj must carry a UI_Battle.
        GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().BossHp.text = Hp + "/1000";
        GameGlobal.UI_BattleObj.GetComponent<UI_Battle>().BossSlider.value = Hp / 1000;
    }

    public static int[] GetSkillBag()
    {
        // Random.Range with ints excludes the upper bound, so id is 0 to 3 and each of the four
        // fixed pairs is equally likely. Each call returns a new two-element array.
        int id = Random.Range(0, 4);
        int[] array = new int[2];
        switch (id)
        {
            case 0:
                array[0] = 40001;
                array[1] = 40005;
                break;
            case 1:
                array[0] = 40008;
                array[1] = 40004;
                break;
            case 2:
                array[0] = 40002;
                array[1] = 40009;
                break;
            case 3:
                array[0] = 40003;
                array[1] = 40007;
                break;
            default:
                break;
        }
        return array;
    }
}
