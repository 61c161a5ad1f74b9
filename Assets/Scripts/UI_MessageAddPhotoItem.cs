/*
 * Represents one selectable photo: it shows the texture for StrPhoto and adds or removes its Index
 * in the shared UI_AddMessage.PhotoStr list as its toggle changes.
 */
using UnityEngine;
using System.Collections.Generic; 
public class UI_MessageAddPhotoItem : MonoBehaviour {
    public string StrPhoto = string.Empty;
    public int Index = -1;
    public void UpdateItem()
    {
        GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(StrPhoto);
    }
    public void Toggle(UIToggle Obj)
    {
        if (!Obj.value)
        {
            UI_AddMessage.PhotoStr.Remove(Index);
        }
        else
        {
            if (Index == -1)
            {
                return;
            }
            // Caps the selection at five; checking a sixth photo is undone at once.
            if (UI_AddMessage.PhotoStr.Count >= 5)
            {
                Obj.value = false;
                return;
            }
            UI_AddMessage.PhotoStr.Add(Index);
        }
    }
}
