/*
 * Loading screen that shows a random gameplay tip at start and swaps it for another random tip two
 * seconds later. When LoadLevel is called, it loads the scene named Name asynchronously in a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class UI_Loading : MonoBehaviour
{
    public UILabel TipsLabel;
    private AsyncOperation async;
    public float time=5;
    public string Name=string.Empty;
    public string[] tips = new string[] { "tips：合理的使用磁铁技能可以快速增加自身体积！！", "tips：合理的使用护盾技能可以躲避其他玩家的攻击！！", 
    "tips：合理的使用导弹技能可以更好的捕获其他玩家！","tips：合理的使用水泡技能可以更好的捕获其他玩家！","tips：合理的使用龟壳技能既可以逃生也能捕获其他玩家！",
    "tips：合理的使用恶魔技能可以扰乱其他玩家的移动方向！","tips：合理的使用锁链技能可以阻止其他玩家使用技能！","tips：合理的使用地雷技能可以阻止快速接近的其他玩家！"};
    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // tips.Length - 1; the same tip may be drawn twice.
        TipsLabel.text = tips[Random.Range(0,tips.Length)];
        Invoke("UpdateTips", 2f);
    }

    private void UpdateTips()
    {
        TipsLabel.text = tips[Random.Range(0, tips.Length)];
        // Lets an attached ChangeLabel refresh the tip text for the current language.
        if (TipsLabel.GetComponent<ChangeLabel>() != null)
        {
            TipsLabel.GetComponent<ChangeLabel>().UpdateText();
        }
    }

    public void LoadLevel()
    {
        StartCoroutine(loadScene());      
    }
    IEnumerator loadScene()
    {
       async = Application.LoadLevelAsync(Name);
       yield return async;
       print(1);
    }
}
