/*
 * Builds and sends a new message from the text input, the selected photos and a visibility toggle.
 * PhotoStr is static and holds indices into the player's photo list, and UpdatePhoto redraws the
 * thumbnail grid from it. AddMessage sends the command, resets the input and selection, then calls
 * Del to swap this panel back to the message list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UI_AddMessage : MonoBehaviour {


	public UIInput Text;

	public static List<int> PhotoStr = new List<int>();

	public UIToggle AllSee;

	public GameObject Grid;

	public GameObject Item;

	void Start()
	{
		// Replacing the static list drops any selection left by an earlier instance.
		PhotoStr = new List<int>(); 
	}


	#region 添加照片 引用

	private void AddPhoto () {
		GameGlobal.OpenInterface ("UI_MessagePhoto");
	}

	public void UpdatePhoto()
	{
		NGUITools.DestroyChildren(Grid.transform);
		foreach( int photoIndex in PhotoStr){ 
			GameObject Photo = NGUITools.AddChild(Grid,Item);
			// Each index picks a photo entry whose stored string is turned into the thumbnail
			// texture.
			Photo.GetComponent<UITexture> ().mainTexture = GameGlobal.GetTexture2D(MiteVia.Hero.playerData.PhotoList [photoIndex].PhotoStr);
		}
		if (Grid != null) {
			Grid.GetComponent<UIGrid> ().repositionNow = true;
		}
	}

	#endregion
	//查看照片
	public void OpnePhoto () {
		GameGlobal.OpenInterface ("UI_MessagePhoto");
	}

	/// <summary> 添加消息 </summary>
	public void AddMessage () {
		// Empty text blocks sending even when photos are selected.
		if (Text.value == string.Empty) {
			return;
		}

		MiteVia.PK_Message_Add_MiteVia_CMD cmd = new MiteVia.PK_Message_Add_MiteVia_CMD ();
		cmd.messageData.BornTime = System.DateTime.Now;
		cmd.messageData.MessageStr = Text.value;
		//计算大小
		float size = 0;
		foreach( int photoIndex in PhotoStr){
			size+=Encoding.Default.GetByteCount(MiteVia.Hero.playerData.PhotoList[photoIndex].PhotoStr);
			cmd.messageData.PhotoDataList.Add(MiteVia.Hero.playerData.PhotoList[photoIndex].PhotoStr);
		}
		size = size + Encoding.Default.GetByteCount(Text.value);
		//是否所有人可见
		if(!AllSee.value)
		{
			cmd.messageData.canSeeType = MiteVia.CanSeeType.Own; 
		}
		else{
			cmd.messageData.canSeeType = MiteVia.CanSeeType.ALL; 
		}
		// For 8192 counted bytes this gives 8192/8/1024 = 1, printed as "1Kb".
		size = size / 8;
		size = size / 1024;
		print (size + "Kb");
		Global.Send (cmd, true);

		Text.value = string.Empty;
		Text.label.text = string.Empty;
		// Clearing the selection before UpdatePhoto leaves the grid empty.
		PhotoStr = new List<int>();
		UpdatePhoto ();
		#region 删除该界面 返回消息界面
		Del ();
		#endregion
	}
	#region 返回
	public void Del () {
		UI_PlayerMain script = Object.FindObjectOfType<UI_PlayerMain> ();
		if (script != null) {
			script.MessageSub.SetActive (false);
			script.MessageItem.SetActive (true);
			script.AddMessage.SetActive (false);
		}
	}
	#endregion
}
