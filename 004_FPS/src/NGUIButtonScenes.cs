using UnityEngine;

/// <summary>
/// Button that loads the scene LevelToLoad when clicked.
/// </summary>
public class NGUIButtonScenes : MonoBehaviour
{
    public string LevelToLoad = string.Empty;

    void OnClick()
    {
        GameGlobal.LoadLevel(LevelToLoad);
    }
}
