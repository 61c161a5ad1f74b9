using UnityEngine;

public class UI_ItemGive : MonoBehaviour {
    public GameObject Item;
    public UILabel Name;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickBtn()
    {
        Destroy(gameObject);
        // Restores movement on the player show screen after the gift notice closes.
        UI_PlayerShow.IsCanMove = true;
    }
}
