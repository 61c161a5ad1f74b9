/*
 * Drives one actor's visuals and UI from its fields. It gathers child objects for a glow toggle,
 * spawns its body prefab and equipment from parsed definitions, attaches a name bar and a player
 * list entry, and derives scale, camera offset, speed and a time penalty from BodySize. Callers
 * set MachineDefID, UseMachineData, BodySize, PlayerName, Team and the bound objects, then call
 * ChangeModel, UpdateEquipItem, InitHeadBar and UpdateSubList as needed. curUI_PlayerItem is
 * shared with the UI entry, which keeps a reference back to this actor. OnDestroy removes that
 * entry under the same conditions InitHeadBar used to create it.
 */
using System.Collections.Generic;
using UnityEngine;
using MiteVia;
using Common;



public class ActorBase : MonoBehaviour
{

    /// <summary>
    /// Zero marks the actors that get a player list entry in InitHeadBar and have it removed in
    /// OnDestroy.
    /// </summary>
    public int BaseActorID;

    public int ActorID;
    public string PlayerName = string.Empty;
    public Dictionary<string,string> data = new  Dictionary<string,string>();
    public MachineData UseMachineData =new MachineData();
    public int DamageNum;
    /// <summary>
    /// Holds every GameObject under this actor, itself included, filled by Start and GetModelMesh;
    /// Item_12 walks it to set the glow.
    /// </summary>
    public List<GameObject> modelMesh = new List<GameObject>();
    public int MachineDefID;
    public int Team;
    public GameObject Head_HP;

    /// <summary>
    /// Drives scale, camera offset, speed, layer and time penalty; the formulas below assume
    /// non-negative values.
    /// </summary>
    public int BodySize = 1;

    public GameObject BodyObj;
    public GameObject BindObj;
    public GameObject EffectPos;

    /// <summary>
    /// Holds the equipment instances spawned by UpdateEquipItem; entries are only ever added here.
    /// </summary>
    public List<GameObject> ItemList = new List<GameObject>();

    public ETCJoystick curJoystick;
    public Animation ani;
    public bool CanUpdateSpeed = true;
    /// <summary>
    /// Starts at 0, so the first TestChangeModel call always rebuilds the model, because
    /// GetChangeLevel returns 1.
    /// </summary>
    private int curChangeLevel;

    public UI_PlayerItem curUI_PlayerItem;

    public GameObject NPC_HeadBar;


    private void Awake()
    {

    }
	// Use this for initialization
	void Start () 
    {
        // GetComponentsInChildren includes this object's own Transform, and by default it leaves
        // out inactive children.
        Transform[] array = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < array.Length; i++)
        {
            modelMesh.Add(array[i].gameObject);
        }
	}
    /// <summary>
    /// Appends the current hierarchy without clearing the list, so objects already listed by Start
    /// are added again. Call it after the body or equipment has been instantiated so Item_12
    /// reaches them.
    /// </summary>
    public void GetModelMesh()
    {
        Transform[] array = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < array.Length; i++)
        {
            modelMesh.Add(array[i].gameObject);
        }

    }
    /// <summary>
    /// Sets the shader float _IlluminAmount to 1 when IsOpen and 0 otherwise on every listed object
    /// that has a Renderer. Reading Renderer.material gives each object its own material instance,
    /// so materials shared with other actors are left unchanged.
    /// </summary>
    public void Item_12(bool IsOpen)
    {
        if(IsOpen)
        {
            for(int i=0;i<modelMesh.Count;i++)
            {
                // Objects without a Renderer, such as empty slot transforms, are skipped.
                if (modelMesh[i].GetComponent<Renderer>()==null)
                {
                    continue;
                }
                modelMesh[i].GetComponent<Renderer>().material.SetFloat("_IlluminAmount", 1);
            }
        }
        else
        {
            for (int i = 0; i < modelMesh.Count; i++)
            {
                if (modelMesh[i].GetComponent<Renderer>() == null)
                {
                    continue;
                }
                modelMesh[i].GetComponent<Renderer>().material.SetFloat("_IlluminAmount", 0);
            }
        }
    }
    //各个部件 主体 部位  眼睛 
    public void UpdateEquipItem()
    {
        // Nothing is equipped unless the machine definition exists. Each bag slot is then handled
        // on its own, skipping empty slots and unknown item ids.
        if (!MachineParser.MachineDefInfos.ContainsKey(UseMachineData.MachineDefID))
	    {
	    	return;
	    }
        for (int i = 0; i < UseMachineData.EquipBag.items.Length; i++)
        {
            ItemData itemData = UseMachineData.EquipBag.items[i];
            if (itemData==null)
            {
                continue;
            }
            if (!ItemParser.ItemDefInfos.ContainsKey(itemData.DefId))
        	{
        		continue;
        	}
            ItemDef def = ItemParser.ItemDefInfos[itemData.DefId];
            string Bind_Path = string.Empty;
            // Maps the equip position to the name of the child slot that the item prefab attaches
            // under; positions not listed leave the path empty.
            switch (def.equipPos)
            {
                case EquipPos.BackPack:
                    Bind_Path = "BackSlot";
                    break;
                case EquipPos.Eye:
                    Bind_Path = "EyeSlot";
                    break;
                case EquipPos.Head:
                    Bind_Path = "HeadSlot";
                    break;
                case EquipPos.LeftHand:
                    Bind_Path = "LeftSlot";
                    break;
                case EquipPos.RightHand:
                    Bind_Path = "RightSlot";
                    break;
            }
            // If the slot child is missing, the item is not spawned, so a body prefab without,
            // say, an EyeSlot child drops eye equipment.
            GameObject slot = Helper.FindChild(gameObject, Bind_Path);
            if (slot != null)
            {
                GameObject Item = (GameObject)Instantiate(Resources.Load(def.PrefabName));
                Helper.Bind(slot.transform, Item, false);
                ItemList.Add(Item);
                Item.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Returns without a bar when no object named HUD is in the scene; otherwise attaches a follow
    /// component targeting this transform with Height -0.4.
    /// </summary>
    public void InitHeadBar(bool IsPlayer=true)
    {

        GameObject curGameCanvas = GameObject.Find("HUD");
        if(curGameCanvas==null)
        {
            return ;
        }

        NPC_HeadBar = (GameObject)Instantiate(Resources.Load("NPC_HeadBar"));
        Helper.Bind(curGameCanvas.transform,NPC_HeadBar,false);
        // The label component starts disabled; only its text and outline color are set here.
        NPC_HeadBar.GetComponent<UILabel>().enabled=false;
        UIFollowTarget ft=NPC_HeadBar.AddComponent<UIFollowTarget>();
        ft.Height=-0.4f;
        ft.target=transform;

        switch (GameGlobal.SceneName)
        {
            case "MiteVia_OnLinePVP_Team":

                if (IsPlayer)
                {
                    // In the team scene the text is a color tag, then the team number, then the
                    // name, so team 2 with name P1 gives "[fff29d][2队]P1". ft.IsPlayer is set only
                    // for the player.
                    NPC_HeadBar.GetComponent<UILabel>().text = "[fff29d][" +
                        Team +"队]" + PlayerName;
                    NPC_HeadBar.GetComponent<UILabel>().effectColor = new Color(115.0f / 255, 69.0f / 255, 53.0f / 255);
                    ft.IsPlayer = true;
                }
                else
                {
                    NPC_HeadBar.GetComponent<UILabel>().text =
                        "[fff29d][" + Team + "队]" + PlayerName;
                    NPC_HeadBar.GetComponent<UILabel>().effectColor = new Color(115.0f / 255, 69.0f / 255, 53.0f / 255);
                }
               
                break;
            default:
                if (IsPlayer)
                {
                    // Outside the team scene the label is the color tag followed by the name
                    // alone.
                    NPC_HeadBar.GetComponent<UILabel>().text = "[fff29d]" + PlayerName.ToString();
                    NPC_HeadBar.GetComponent<UILabel>().effectColor = new Color(115.0f / 255, 69.0f / 255, 53.0f / 255);
                    ft.IsPlayer = true;
                }
                else
                {
                    NPC_HeadBar.GetComponent<UILabel>().text = "[fff29d]" + PlayerName.ToString();
                    NPC_HeadBar.GetComponent<UILabel>().effectColor = new Color(115.0f / 255, 69.0f / 255, 53.0f / 255);
                }
               
                break;
        }


        // A list entry is made at most once per actor, since curUI_PlayerItem must still be null.
        // It is made only for named actors with a machine and BaseActorID 0, outside the team
        // scene. The entry keeps a reference back to this actor for UpdateInfo.
        if (PlayerName != string.Empty && MachineDefID != 0 && BaseActorID == 0 &&
            curUI_PlayerItem == null && GameGlobal.SceneName!= "MiteVia_OnLinePVP_Team")
        {
            GameObject playerItemObj = (GameObject)Instantiate(Resources.Load(GameGlobal.GameUIPath + "UI_PlayerItem"));
            Helper.Bind(GameGlobal.UI_BattleObj.PlayerGrid.transform, playerItemObj, false);
            curUI_PlayerItem = playerItemObj.GetComponent<UI_PlayerItem>();
            curUI_PlayerItem.curActorBase = this;
            curUI_PlayerItem.UpdateInfo();
        }
    }
    private void OnDestroy()
    {

        // Mirrors the creation rule in InitHeadBar, so only actors that own an entry touch the
        // list.
        if (PlayerName != string.Empty && MachineDefID != 0 && BaseActorID == 0 &&curUI_PlayerItem!=null)
        {
            switch (GameGlobal.SceneName)
            {
                case "MiteVia_OnLinePVP_Team":
                    // In the team scene the entry is destroyed only when that team's list in
                    // GameGlobal.TeamList is empty; the ranking is refreshed either way.
                    if (GameGlobal.TeamList.ContainsKey(Team))
                    {
                        if (GameGlobal.TeamList[Team].Count==0)
                        {
                            Destroy(curUI_PlayerItem.gameObject);
                        }
                    }
                    GameGlobal.UI_BattleObj.UpdateRanking();
                    break;

                default:
                    Destroy(curUI_PlayerItem.gameObject);
                    GameGlobal.UI_BattleObj.UpdateRanking();
                    break;
            }

        }
    }
    /// <summary>
    /// Rebuilds the body only when GetChangeLevel differs from the last applied level. Children of
    /// BindObj are destroyed first so the old body does not remain alongside the new one.
    /// </summary>
    void TestChangeModel()
    {
        int changeLevel = GetChangeLevel();
        
        if (changeLevel == curChangeLevel)
        {
            return;
        }

        Common.Helper.DestroyChildren(BindObj);
        BodyObj = null;
        ChangeModel();
        curChangeLevel = changeLevel;

        // ani now refers to the new body's Animation. Actors with GameState_Boss skip the rest;
        // others cross-fade to Move or Idle when that clip reports playing.
        if (ani!=null)
        {
            if (gameObject.GetComponent<GameState_Boss>()!= null)
            {
                return;
            }
            if(ani.IsPlaying("Move"))
            {
                ani.CrossFade("Move");
            }
            else if (ani.IsPlaying("Idle"))
            {
                ani.CrossFade("Idle");
            }
            
        }

    }

    /// <summary>
    /// Does nothing when MachineDefID has no definition; otherwise BindObj must be set. The body
    /// prefab is parented under BindObj and lifted 0.02 on y. Its Animation, which may be null, is
    /// stored in ani.
    /// </summary>
    public void ChangeModel()
    {
        if (!MachineParser.MachineDefInfos.ContainsKey(MachineDefID))
        {
            return;
        }

        MachineDef def = MachineParser.MachineDefInfos[MachineDefID];
        GameObject Core = Instantiate(Resources.Load(def.PrefabName), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        Helper.Bind(BindObj.transform, Core, false);
        BodyObj = Core;
        BodyObj.transform.localPosition = new Vector3(0, 0.02f, 0);
        ani = BodyObj.GetComponent<Animation>();
    }

    /// <summary>
    /// Always returns 1.
    /// </summary>
    public int GetChangeLevel()
    {
        return 1;
    }

    /// <summary>
    /// Call after BodySize changes. It returns early without BindObj, and BindObj must also have a
    /// parent, because that parent's layer is read below.
    /// </summary>
    public void UpdateSubList()
    {
        if (BindObj==null)
        {
            return;
        }

        if (curUI_PlayerItem != null)
        {
            curUI_PlayerItem.UpdateInfo();
        }
       
        // Body scale grows by 0.0035 per size unit from 0.5 and is capped at 4 from BodySize 1000
        // on; for example, BodySize 100 gives 0.85. Boss actors keep their own body scale, but
        // particle scalers under EffectPos still receive the value.
        float objScale = 0.5f + BodySize * 0.0035f;
        objScale = Mathf.Min(objScale, 4);
        
        if (BodyObj!=null)
        {
            if (GetComponent<GameState_Boss>() == null)
            {
                BodyObj.transform.localScale = new Vector3(objScale, objScale, objScale);
            }
            
            if (EffectPos!=null)
            {
                ParticleScaler[] allParticle = EffectPos.GetComponentsInChildren<ParticleScaler>();
                foreach (var item in allParticle)
                {
                    item.particleScale = objScale;
                    item.UpdateItem();
                }
            }
        }

        // Above size 300 the parent moves from a Unit_ layer to its matching Unit_Not_ layer, and
        // at 300 or below it moves back; parents on any other layer are left alone.
        if (BodySize>300)
        {
            if (BindObj.transform.parent.gameObject.layer == LayerMask.NameToLayer("Unit_1"))
            {
                BindObj.transform.parent.gameObject.layer = LayerMask.NameToLayer("Unit_Not_1");
            }
            else if (BindObj.transform.parent.gameObject.layer == LayerMask.NameToLayer("Unit_2"))
            {
                BindObj.transform.parent.gameObject.layer = LayerMask.NameToLayer("Unit_Not_2");
            }
        }
        else
        {
            if (BindObj.transform.parent.gameObject.layer == LayerMask.NameToLayer("Unit_Not_1"))
            {
                BindObj.transform.parent.gameObject.layer = LayerMask.NameToLayer("Unit_1");
            }
            else if (BindObj.transform.parent.gameObject.layer == LayerMask.NameToLayer("Unit_Not_2"))
            {
                BindObj.transform.parent.gameObject.layer = LayerMask.NameToLayer("Unit_2");
            }
        }


        // The camera follow offset changes only for the actor tagged Player that has a joystick.
        if (gameObject.tag != "Player")
         {
            return;
         }
        if (curJoystick==null)
        {
        	return;
        }

        // Height rises from 4 by 0.00167 per unit, capped at 9. Depth moves back from -6 by 0.002
        // per unit, capped at -12 from BodySize 3000. For example, BodySize 1000 gives y 5.67 and
        // z -8.
        float JoyDisY = 4 + BodySize * 0.00167f;
        JoyDisY = Mathf.Min(JoyDisY, 9);

        float JoyDisZ = -6 - BodySize * 0.002f;
        JoyDisZ = Mathf.Max(JoyDisZ, -12);

        curJoystick.followOffset.y = JoyDisY;
        curJoystick.followOffset.z = JoyDisZ;
    }
    /// <summary>
    /// Copies the body's current x scale onto the ParticleScaler on EffectPos itself; unlike
    /// UpdateSubList, it does not reach scalers on children.
    /// </summary>
    public void UpdateEffectOnce()
    { 
        if (BodyObj != null && EffectPos != null)
        {
            EffectPos.GetComponent<ParticleScaler>().particleScale = BodyObj.transform.localScale.x;
            EffectPos.GetComponent<ParticleScaler>().UpdateItem();
        }
    }
    /// <summary>
    /// Applies the same formula as GetSpeed to the joystick, but only for the Player-tagged actor
    /// with a joystick while CanUpdateSpeed is true.
    /// </summary>
    public void UpdateSpeed()
    {
        if (gameObject.tag !="Player")
        {
            return;
        }
        if (curJoystick == null)
        {
            return;
        }

        if (!CanUpdateSpeed)
        {
            return;
        }
      
        // The slowdown percent grows by 1 per 5 units up to size 100 (20 max), by 1 per 20 units
        // up to 500 (40 max), then by 1 per 100 units. Each division is integer division and
        // truncates.
        float speedProportion = 0;

        if (BodySize <= 100)
        {
            speedProportion += BodySize / 5;
        }
        else if (BodySize <= 500)
        {
            speedProportion += 20;
            speedProportion += (BodySize - 100) / 20;
        }
        else
        {
            speedProportion += 40;
            speedProportion += (BodySize - 500) / 100;
        }

        speedProportion /= 100;
        float newSpeed = 5 - 5 * speedProportion;
        curJoystick.tmSpeed = Mathf.Max(newSpeed, 2.5f);
    }

    /// <summary>
    /// Speed is 5 reduced by the slowdown percent and never below 2.5, a floor reached from
    /// BodySize 1500. BodySize 150 gives 20 + 50/20 = 22 percent, so 5 - 1.1 = 3.9; BodySize 600
    /// gives 41 percent, so 2.95.
    /// </summary>
    public float GetSpeed()
    {
        float speedProportion = 0;

        if (BodySize <= 100)
        {
            speedProportion += BodySize / 5;
        }
        else if (BodySize <= 500)
        {
            speedProportion += 20;
            speedProportion += (BodySize - 100) / 20;
        }
        else
        {
            speedProportion += 40;
            speedProportion += (BodySize - 500) / 100;
        }

        speedProportion /= 100;
        float speed = 5 - 5 * speedProportion;
        return Mathf.Max(speed, 2.5f);
    }

    /// <summary>
    /// Returns 0 up to BodySize 200. Above that, the factor is 0.005 per started hundred over 200,
    /// capped at 0.1; it is multiplied by BodySize and truncated. For BodySize 450: InterValue = 1
    /// + 250/100 = 3, the factor is 0.015, 450 * 0.015 = 6.75, and the result is 6.
    /// </summary>
    public int GetTimeMinusSize()
    {
        //减速
        if (BodySize <= 200)
        {
            return 0;
        }
        int InterValue = 1 + (BodySize - 200) / 100;
        return (int)(BodySize * Mathf.Min(0.1f,0.005f* InterValue));
    }
    private void OnFastInstantiate()
    {
    }

    /// <summary>
    /// Resets both IDs to zero.
    /// </summary>
    private void OnFastDestroy()
    {
        BaseActorID = 0;
        ActorID = 0;
    }

}
