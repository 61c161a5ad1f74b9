/*
 * Builds the grid of head-photo choices from the player's PhotoList and marks the photo in use.
 * UpdatePhoto clears Grid and adds one UI_HeadPhotoItem per photo. Each item loads its own
 * texture, and its HeadStr is then compared with the player's HeadPhoto. BrowseImage hands off to
 * a PhotoManager in the scene when one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_HeadPhoto : MonoBehaviour {

    public GameObject Grid;
    /// <summary>
    /// These items are set up outside UpdatePhoto; their IsUse marker is cleared and then set by
    /// the same HeadPhoto match.
    /// </summary>
    public List<UI_HeadPhotoItem> HeadPhotoList = new List<UI_HeadPhotoItem>();

	// Use this for initialization
	void Start () {
        UpdatePhoto();
	}

    public void UpdatePhoto()
    {
        GameObject listitem = Resources.Load(GameGlobal.GameUIPath + "UI_HeadPhotoItem") as GameObject;
        NGUITools.DestroyChildren(Grid.transform);
        for (int i = 0; i < MiteVia.Hero.playerData.PhotoList.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(Grid, listitem);
            // Index must be set before UpdateItem, because UpdateItem reads the photo at that
            // index and fills HeadStr for the comparison below.
            obj.GetComponent<UI_HeadPhotoItem>().Index = i;
            obj.GetComponent<UI_HeadPhotoItem>().UpdateItem();
            if (obj.GetComponent<UI_HeadPhotoItem>().HeadStr == MiteVia.Hero.playerData.HeadPhoto)
            {
                obj.GetComponent<UI_HeadPhotoItem>().IsUse.SetActive(true);
            }
        }
        for (int i = 0; i < HeadPhotoList.Count; i++)
        {
            HeadPhotoList[i].IsUse.SetActive(false);
            if (HeadPhotoList[i].HeadStr == MiteVia.Hero.playerData.HeadPhoto)
            {
                HeadPhotoList[i].IsUse.SetActive(true);
            }
        }
		// The children were replaced, so the grid is asked to lay them out again.
		Grid.GetComponent<UIGrid>().repositionNow = true;
   }

    public void BrowseImage()
    {
        PhotoManager photoManager = FindObjectOfType<PhotoManager>();
        if (photoManager == null)
        {
            return;
        }
        photoManager.BrowseImage();
    }

	
}
