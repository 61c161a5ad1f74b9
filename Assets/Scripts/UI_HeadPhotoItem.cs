/*
 * One head-photo slot. UpdateItem draws the photo at Index, records its string in HeadStr and
 * shows the CanUse object when that photo is not usable. Btn asks the server to set the head photo
 * by list index. Btn2 sends a default head instead, built from HeadIndex.
 */
using UnityEngine;

public class UI_HeadPhotoItem : MonoBehaviour {
    public GameObject CanUse;
    public GameObject IsUse;
    /// <summary>
    /// -1 means unset; UpdateItem and Btn both return early on it.
    /// </summary>
    public int Index = -1;
    public int HeadIndex = -1;
    public string HeadStr = string.Empty;
	// Use this for initialization
	void Start () {
	
	}

    public void UpdateItem()
    {
        // An index past the end of the list, for example after PhotoList shrank, leaves the item
        // untouched.
        if (Index == -1 || Index >= MiteVia.Hero.playerData.PhotoList.Count)
        {
            return;
        }
        MiteVia.PhotoData photo = MiteVia.Hero.playerData.PhotoList[Index];
        Texture2D photoTexture = GameGlobal.GetTexture2D(photo.PhotoStr);
        HeadStr = photo.PhotoStr;
        gameObject.GetComponent<UITexture>().mainTexture = GameGlobal.GetTexture2D(photo.PhotoStr);
        if (photo.CanUse)
        {
            CanUse.SetActive(false);
        }
        else
        {
            CanUse.SetActive(true);
        }
    }

    public void Btn()
    {
        if (Index == -1)
        {
            return;
        }

        MiteVia.PK_Set_HeadPhoto_MiteVia_CMD pk = new MiteVia.PK_Set_HeadPhoto_MiteVia_CMD();
        pk.PhotoIndex = Index;
        Global.Send(pk, true);
    }

    public void Btn2()
    {
        if (HeadIndex == -1)
        {
            return;
        }

        MiteVia.PK_Set_HeadPhoto_MiteVia_CMD pk = new MiteVia.PK_Set_HeadPhoto_MiteVia_CMD();
        // HeadIndex 3 gives "###head_3". UI_InviteItem.UpdateInfo treats the "###" prefix as
        // marking an icon name rather than texture data.
        pk.DefaultPhotoStr = "###head_" + HeadIndex;
        Global.Send(pk, true);
    }
}
