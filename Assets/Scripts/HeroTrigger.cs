/*
 * Forwards trigger entries from a child collider to the handler components on its grandparent
 * object, but only once WebSocketClient.IsEnd is true. The four component checks are independent,
 * so a grandparent carrying several of them has every matching handler called, in the order
 * written.
 */
using UnityEngine;

public class HeroTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (!WebSocketClient.IsEnd)
            return;

        if (transform.parent == null)
            return;

        if (transform.parent.parent.GetComponent<HeroCtrl>() != null)
           transform.parent.parent.GetComponent<HeroCtrl>().HeroTriggerEnter(other);

        if (transform.parent.parent.GetComponent<GameState_PVPAI>() != null)
            transform.parent.parent.GetComponent<GameState_PVPAI>().AiTriggerEnter(other);

        if (transform.parent.parent.GetComponent<GameState_Boss>() != null)
            transform.parent.parent.GetComponent<GameState_Boss>().BossTriggerEnter(other);

        if (transform.parent.parent.GetComponent<GameState_Monster>() != null)
            transform.parent.parent.GetComponent<GameState_Monster>().AiTriggerEnter(other);
    }
}
