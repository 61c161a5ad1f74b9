using UnityEngine;

/// <summary>
/// Picked up from the "Skill_NoReduction" item: while present, HeroCtrl.ReductionBodySize skips the
/// timed shrink. It lasts NoReductionTime seconds.
/// </summary>
public class Item_NoReduction : Item_Base
{
    const float NoReductionTime = 10f;

    void Start()
    {
        Destroy(this, NoReductionTime);
    }
}
