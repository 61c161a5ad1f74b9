using UnityEngine;

/// <summary>
/// Immunity picked up from the "Skill_ImmuneSkill" item: while present, skills and hazards skip
/// this actor. It lasts ImmuneTime seconds.
/// </summary>
public class Item_ImmuneSkill : Item_Base
{
    const float ImmuneTime = 10f;

    void Start()
    {
        Destroy(this, ImmuneTime);
    }
}
