/*
 * Mine explosion that fires when the component is destroyed. Every client spawns the explosion
 * effect at the object's position. Only the master client then finds colliders within 3 metres and
 * sends an EatOtherPlayer command for each one tagged Player or OtherPlayer, with ActorID taken
 * from GameGlobal.PVEBoss and TargetActorID from the collider's ActorBase.
 */
using UnityEngine;

public class Item_14 : Item_Base
{
    public int ActorID = -1;

    void Start()
    {
    }

    void OnDestroy()
    {
        //特效
        GameObject EffectObj = Instantiate(Resources.Load(GameGlobal.GameEffectPath + "Effect_dileibaozha_01")) as GameObject;
        EffectObj.transform.position = gameObject.transform.position;
        EffectObj.GetComponent<ParticleScaler>().particleScale = gameObject.GetComponent<ActorBase>().BodyObj.transform.localScale.x;
        EffectObj.GetComponent<ParticleScaler>().UpdateItem_2();

        // Non-master clients stop after the visual, so the kill commands go out once, from the
        // master.
        if (!WebSocketClient.IsMaster)
            return;

        ActorID = GetComponent<ActorBase>().ActorID;

        //3米取所有碰撞体
        Collider[] cd = Physics.OverlapSphere(transform.position, 3);
        if (cd.Length == 0)
            return;

        foreach (Collider col in cd)
        {
            ActorBase ab = col.GetComponent<ActorBase>();

            switch (col.tag)
            {
                case "Player":
                    WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = GameGlobal.PVEBoss.GetComponent<ActorBase>().ActorID, TargetActorID = ab.ActorID });
                    Debug.Log("你被炸死了");
                    break;
                case "OtherPlayer":
                    WebSocketClient.Send(new FPS.PK_FPS_EatOtherPlayer_CMD() { ActorID = GameGlobal.PVEBoss.GetComponent<ActorBase>().ActorID, TargetActorID = ab.ActorID });
                    break;
            }
        }
    }
}
