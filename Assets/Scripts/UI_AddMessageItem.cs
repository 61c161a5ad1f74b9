using UnityEngine;

public class UI_AddMessageItem : MonoBehaviour {
	
	public UITexture Item;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnClick()
	{ 
		// Each tap creates a new enlarged view that shows this thumbnail's texture object.
		GameObject LargePhoto = Instantiate (Resources.Load (GameGlobal.GameUIPath + "UI_LargePhoto")) as GameObject;
		LargePhoto.GetComponent<UI_LargePhoto>().Item.mainTexture = Item.mainTexture;
	}
}
