/*
 * Each time the object is enabled, a coroutine finds Anchor_Center_NewPlayer, waits a frame, then
 * copies this component's side onto that object's UIAnchor.
 */
using UnityEngine;
using System.Collections;

public class UpdateAnchor : MonoBehaviour
{
    public UIAnchor.Side side = UIAnchor.Side.Center;

    void OnEnable() { StartCoroutine(this.UpdateAnchorPos()); }

    private IEnumerator UpdateAnchorPos()
    {
        GameObject curAnchorNewPlayer = GameObject.Find("Anchor_Center_NewPlayer");
        yield return curAnchorNewPlayer;

        UIAnchor curUIAnchor = curAnchorNewPlayer.GetComponent<UIAnchor>();
        curUIAnchor.side = this.side;
    }
}
