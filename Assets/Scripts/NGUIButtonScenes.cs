using UnityEngine;

/// <summary>
/// Button that loads the scene LevelToLoad when clicked. A PVP arena (Battle_PVP_1/2/3) is
/// entered as the online free-for-all ("PVP") on that map.
/// </summary>
public class NGUIButtonScenes : MonoBehaviour
{
    public string LevelToLoad = string.Empty;

    void OnClick()
    {
        if (LevelToLoad.StartsWith("Battle_PVP_"))
        {
            GameGlobal.SceneName = "PVP";
            GameGlobal.MapName = LevelToLoad;
        }
        GameGlobal.LoadLevel(LevelToLoad);
    }
}
