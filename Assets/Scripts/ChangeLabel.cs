/*
 * On Awake, the UILabel text is saved and replaced by StringInfoParser.GetString for
 * GameGlobal.stringType; UpdateText repeats the lookup on the current text, while UpdateTextDef
 * repeats it on the saved original.
 */
using UnityEngine;

/// <summary>
/// 修改文字Text脚本
/// </summary>
public class ChangeLabel : MonoBehaviour
{
    //Label内容
    string SaveStr = string.Empty;

    void Awake()
    {
        UILabel Label = GetComponent<UILabel>();
        if (Label == null)
            return;
        // Saved before replacement, so UpdateTextDef looks up from the original value rather than
        // an already converted one.
        SaveStr = Label.text;
        Label.text = Common.StringInfoParser.GetString(Label.text, GameGlobal.stringType);
    }

    public void UpdateText()
    {
        UILabel Label = GetComponent<UILabel>();
        if (Label == null)
            return;
        Label.text = Common.StringInfoParser.GetString(Label.text, GameGlobal.stringType);
    }

    public void UpdateTextDef()
    {
        UILabel Label = GetComponent<UILabel>();
        if (Label == null)
            return;
        Label.text = Common.StringInfoParser.GetString(SaveStr, GameGlobal.stringType);
    }
}
