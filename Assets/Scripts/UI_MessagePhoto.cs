/*
 * Builds a photo picker. UpdateItem clears the shared UI_AddMessage.PhotoStr selection and adds
 * one item per PhotoList entry of the player, using the entry's list position as its Index. Del
 * closes the picker and has any UI_AddMessage refresh its photos.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
public class UI_MessagePhoto : MonoBehaviour {
    public GameObject Grid;
    // Use this for initialization
    void Start () {
        UpdateItem();
    }
    public void UpdateItem()
    {
        // A fresh list drops any earlier selection, so indices from a previous opening are not
        // kept.
        UI_AddMessage.PhotoStr = new List<int>();
        GameObject itemPrefab = Resources.Load(GameGlobal.GameUIPath + "UI_MessageAddPhotoItem") as GameObject;
        for (int i = 0; i < Hero.playerData.PhotoList.Count;i++ )
        {
            GameObject newItem = NGUITools.AddChild(Grid, itemPrefab);
            newItem.GetComponent<UI_MessageAddPhotoItem>().StrPhoto = Hero.playerData.PhotoList[i].PhotoStr;
            newItem.GetComponent<UI_MessageAddPhotoItem>().Index = i;
            newItem.GetComponent<UI_MessageAddPhotoItem>().UpdateItem();
        }
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }
    public void Del()
    {
        Destroy(this.gameObject);
        UI_AddMessage UI = GameObject.FindObjectOfType<UI_AddMessage>();
        if (UI != null)
        {
            UI.UpdatePhoto();
        }
    }
}
