/*
 * On click, sets WebSocketClient.IsEnd, forwards the click to the object named by ClickEvent, then
 * opens the Jackaroo view of the panel named by GameGlobal.JackarooStr.
 */
using UnityEngine;

public class JackarooClick : MonoBehaviour {
	public string ClickEvent = string.Empty;

	void OnClick () {
		// IsEnd is set before any check, so even a click that returns early sets it.
		WebSocketClient.IsEnd = true;
		if(!string.IsNullOrEmpty(ClickEvent))
		{
			GameObject _go = GameObject.Find(ClickEvent);
			// If the named object is missing, the method stops here and no panel is opened.
			if(_go == null)
			{
				return;
			}
			_go.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
		}

		// An unmatched JackarooStr, or a panel absent from the scene, opens nothing.
		switch(GameGlobal.JackarooStr)
		{
		case "UI_PlayerMain":
			UI_PlayerMain playerMain = GameObject.FindObjectOfType<UI_PlayerMain>();
			if(playerMain != null)
			{
				playerMain.OpenJackaroo();
			}
			break;
		case "UI_Friend":
			UI_Friend friend = GameObject.FindObjectOfType<UI_Friend>();
			if(friend != null)
			{
				friend.OpenJackaroo();
			}
			break;
		case "UI_Ranking":
			UI_Ranking ranking = GameObject.FindObjectOfType<UI_Ranking>();
			if(ranking != null)
			{
				ranking.OpenJackaroo();
			}
			break;
		case "UI_Bag":
			UI_Bag bag = GameObject.FindObjectOfType<UI_Bag>();
			if(bag != null)
			{
				bag.OpenJackaroo();
			}
			break;
		}

	}
}
