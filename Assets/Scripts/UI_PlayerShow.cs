/*
 * Shows the player's owned machines as a carousel of 3D models, where slot key 3 is the centered,
 * selected machine and lower or higher keys sit at the side anchors in Pos with the matching
 * Scale. Start reads the machine in use, PlayerCreate builds one city model and one bag model per
 * owned machine from shop list 20002, and UpdateItem pushes each machine's saved data into both
 * models. A horizontal drag calls NewPos, which shifts every key by one, then MovePos tweens the
 * models to their new slots. MovePos then calls UpdateNowPlayer, which sends
 * PK_EditMachine_MiteVia_CMD when the new center is owned and not already in use, and UpdateLvUp,
 * which toggles the level-up button against the max-level effect.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
using Common;
using System;
using System.Linq;

public class UI_PlayerShow : MonoBehaviour {

    /// <summary>
    /// Seven anchor objects, one per slot key 0 to 6; keys outside that range are clamped to Pos[0]
    /// or Pos[6] when placed or tweened.
    /// </summary>
    public GameObject[] Pos = new GameObject[7];
    /// <summary>
    /// Maps slot key to the machine shown there, with key 3 as the center. After PlayerCreate the
    /// keys form one contiguous run that includes 3, because they start at 3,4,5,... and NewPos
    /// only shifts the whole run by one while 3 stays covered.
    /// </summary>
    public Dictionary<int, UI_CityPlayer> Player = new Dictionary<int, UI_CityPlayer>();
    public GameObject RolePos;

    /// <summary>
    /// Uniform scale per slot, indexed like Pos: slot 3 is full size, slots 2 and 4 are 0.55, and
    /// the outer four are 0.35.
    /// </summary>
    private float[] Scale = new float[] { 0.35f, 0.35f, 0.55f, 1f, 0.55f, 0.35f, 0.35f };
    /// <summary>
    /// When true, drags that start on the left half of the screen are ignored by the carousel.
    /// </summary>
    public static bool MessageCanMove;
    /// <summary>
    /// Id of the machine in slot 3, static and shared across instances; set in Start and refreshed
    /// by UpdateNowPlayer after each rebuild or move.
    /// </summary>
    public static int NowMachineID;
    public List<GameObject> ListObj = new List<GameObject>();
    /// <summary>
    /// Spin rate of the center model in degrees per second, used by Rotation.
    /// </summary>
    float Speed = 120;
    /// <summary>
    /// While IsClick is set, Update spins the center model every frame in the direction given by
    /// IsLeft.
    /// </summary>
    public bool IsClick = false;
    public bool IsLeft = false;

    /// <summary>
    /// Static gate: while false, drags do not move the carousel.
    /// </summary>
    public static bool IsCanMove = true;
    public GameObject LvUpBut;
    public GameObject Effect;

    /// <summary>
    /// NowMachineID must be set before PlayerCreate, which puts that machine in slot 3, and before
    /// UpdateLvUp, which reads its level.
    /// </summary>
    void Start()
    {
        Effect.GetComponent<ParticleScaler>().particleScale = 8;
        Effect.GetComponent<ParticleScaler>().UpdateItem_2();
        NowMachineID = Hero.playerData.UseMachineDefID;
        PlayerCreate();
        UpdateItem();
        UpdateLvUp();
    }
    void Update()
    {
        if (!IsClick)
            return;
        Rotation(IsLeft);
    }

    /// <summary>
    /// Turns the slot-3 city model about the world Y axis by Speed times deltaTime degrees, so the
    /// rate does not depend on frame rate; at 60 fps each frame adds or removes 2 degrees. Player
    /// must contain key 3.
    /// </summary>
    public void Rotation(bool IsLeft)//转动
    {
        if (IsLeft)
        {
            Player[3].CityPlayer.transform.eulerAngles = Player[3].CityPlayer.transform.eulerAngles + Vector3.up * Time.deltaTime * Speed;
        }
        else
        {
            Player[3].CityPlayer.transform.eulerAngles = Player[3].CityPlayer.transform.eulerAngles - Vector3.up * Time.deltaTime * Speed;
        }
    }

    /// <summary>
    /// Replaces the center machine's city model with a fresh instance of its prefab, placed at slot
    /// 3's pose and scale. The bag model is rebuilt as well, but only inside the branch where the
    /// new instance has no ActorBase.
    /// </summary>
    public void UpdateNowItem()
    {
        if(!Player.ContainsKey(3))
            return;
        Destroy(Player[3].CityPlayer);
        GameObject Item = Instantiate(Resources.Load(MachineParser.MachineDefInfos[Player[3].Id].PrefabName) as GameObject);
        Helper.Bind(RolePos.transform, Item, false);
        Player[3].CityPlayer = Item;
        Player[3].CityPlayer.transform.position = Pos[3].transform.position;
        Player[3].CityPlayer.transform.rotation = Pos[3].transform.rotation;
        Player[3].CityPlayer.transform.localScale = new Vector3(Scale[3], Scale[3], Scale[3]);
        // A prefab that already carries ActorBase skips everything below, including the machine
        // data and the bag model rebuild.
        if (Player[3].CityPlayer.GetComponent<ActorBase>() == null)
        {
            Player[3].CityPlayer.AddComponent<ActorBase>();
            if (Hero.playerData.MachineDataList.ContainsKey(Player[3].Id))
            {
                Player[3].CityPlayer.GetComponent<ActorBase>().UseMachineData = Hero.playerData.MachineDataList[Player[3].Id];
                Player[3].CityPlayer.GetComponent<ActorBase>().UpdateEquipItem();
            }
            // When a UI_BagShow is present, the bag copy is parented under its BinPos and posed at
            // its slot 3; otherwise the copy is left unparented at the prefab's own pose.
            UI_BagShow bagShow = FindObjectOfType<UI_BagShow>();
            if (bagShow != null)
            {
                Destroy(Player[3].BagPlayer);
                GameObject item = Instantiate(Resources.Load(MachineParser.MachineDefInfos[Player[3].Id].PrefabName) as GameObject);
                Helper.Bind(bagShow.BinPos, item, false);
                Player[3].BagPlayer = item;
                Player[3].BagPlayer.transform.position = bagShow.Pos[3].transform.position;
                Player[3].BagPlayer.transform.rotation = bagShow.Pos[3].transform.rotation;
                if (Player[3].BagPlayer.GetComponent<ActorBase>() == null)
                {
                    Player[3].BagPlayer.AddComponent<ActorBase>();
                }
                if (Hero.playerData.MachineDataList.ContainsKey(Player[3].Id))
                {
                    Player[3].BagPlayer.GetComponent<ActorBase>().UseMachineData = Hero.playerData.MachineDataList[Player[3].Id];
                    Player[3].BagPlayer.GetComponent<ActorBase>().UpdateEquipItem();
                }
            }
            else
            {
                Destroy(Player[3].BagPlayer);
                GameObject item = Instantiate(Resources.Load(MachineParser.MachineDefInfos[Player[3].Id].PrefabName) as GameObject);
                Player[3].BagPlayer = item;
                if (Player[3].BagPlayer.GetComponent<ActorBase>() == null)
                {
                    Player[3].BagPlayer.AddComponent<ActorBase>();
                }
                // Unlike the branch above, this reads MachineDataList without a ContainsKey check,
                // so it expects the center machine to be owned.
                Player[3].BagPlayer.GetComponent<ActorBase>().UseMachineData = Hero.playerData.MachineDataList[Player[3].Id];
                Player[3].BagPlayer.GetComponent<ActorBase>().UpdateEquipItem();
            }

        }
    }

    /// <summary>
    /// Pushes each shown machine's saved data into both its city and bag models and calls
    /// UpdateEquipItem on each. Machines missing from MachineDataList keep their models but receive
    /// no data.
    /// </summary>
    public void UpdateItem()//当装备发生变化时执行
    {
        foreach (KeyValuePair<int, UI_CityPlayer> item in Player)
        {
            // Only CityPlayer is tested, and ActorBase is added to both models together, so this
            // expects the bag model to lack ActorBase whenever the city model does.
            if (item.Value.CityPlayer.GetComponent<ActorBase>() == null)
            {
                item.Value.BagPlayer.AddComponent<ActorBase>();
                item.Value.CityPlayer.AddComponent<ActorBase>();
            }
            if (!Hero.playerData.MachineDataList.ContainsKey(item.Value.Id))
            {
                continue;
            }
            item.Value.CityPlayer.GetComponent<ActorBase>().UseMachineData = Hero.playerData.MachineDataList[item.Value.Id];
            item.Value.CityPlayer.GetComponent<ActorBase>().UpdateEquipItem();
            item.Value.BagPlayer.GetComponent<ActorBase>().UseMachineData = Hero.playerData.MachineDataList[item.Value.Id];
            item.Value.BagPlayer.GetComponent<ActorBase>().UpdateEquipItem();

        }
    }

    /// <summary>
    /// Rebuilds the carousel from scratch. Slot 3 gets NowMachineID, then each owned machine in
    /// shop list 20002, other than that one, takes the next key in list order. Example: owning list
    /// items A, B and C with B current gives 3=B, 4=A and 5=C, and B's ShopIndex is set to 1.
    /// </summary>
    public void PlayerCreate()//创建
    {
        int index = 3;

        // Clears the previous models first, because this method parents both the city and bag
        // models under RolePos.
        NGUITools.DestroyChildren(RolePos.transform);//删除子物体

        Player = new Dictionary<int, UI_CityPlayer>();

        // The current machine is added even when it is not in MachineDataList; the ownership check
        // below applies only to shop list entries.
        UI_CityPlayer valuePlayer = new UI_CityPlayer();
        GameObject item = Instantiate(Resources.Load(MachineParser.MachineDefInfos[NowMachineID].PrefabName) as GameObject);
        GameObject BagItem = Instantiate(Resources.Load(MachineParser.MachineDefInfos[NowMachineID].PrefabName) as GameObject);
        Helper.Bind(RolePos.transform, item, false);
        Helper.Bind(RolePos.transform, BagItem, false);
        valuePlayer.CityPlayer = item;
        valuePlayer.Id = NowMachineID;
        valuePlayer.BagPlayer = BagItem;

        Player.Add(index, valuePlayer);
        index++;

        List<ShopDef_MiteVia> ListItem = ShopParser.ShopDefInfos[20002];
        for (int i = 0; i < ListItem.Count; i++)
        {
            if (!Hero.playerData.MachineDataList.ContainsKey(ListItem[i].DefId))
                continue;
            if (Player.ContainsKey(index))
                index++;
            // The current machine already sits in slot 3, so only its position in the shop list is
            // recorded.
            if (ListItem[i].DefId == NowMachineID)
            {
                Player[3].ShopIndex = i;
                continue;
            }
            else
            {
                UI_CityPlayer value = new UI_CityPlayer();
                GameObject item1 = Instantiate(Resources.Load(MachineParser.MachineDefInfos[ListItem[i].DefId].PrefabName) as GameObject);
                GameObject item2 = Instantiate(Resources.Load(MachineParser.MachineDefInfos[ListItem[i].DefId].PrefabName) as GameObject);
                Helper.Bind(RolePos.transform, item1, false);
                Helper.Bind(RolePos.transform, item2, false);
                value.CityPlayer = item1;
                value.Id = ListItem[i].DefId;
                value.BagPlayer = item2;
                value.ShopIndex = i;
                Player.Add(index, value);
                index++;
            }
        }
        // Initial placement without tweens, for city models only. Keys start at 3, so with more
        // than three other owned machines every one from key 6 upward stacks at Pos[6] with the
        // same pose and scale.
        foreach (KeyValuePair<int, UI_CityPlayer> PlayerItem in Player)
        {
            if (PlayerItem.Key >= 6)
            {
                PlayerItem.Value.CityPlayer.transform.position = Pos[Pos.Length - 1].transform.position;
                PlayerItem.Value.CityPlayer.transform.rotation = Pos[Pos.Length - 1].transform.rotation;
                PlayerItem.Value.CityPlayer.transform.localScale = new Vector3(Scale[Pos.Length - 1], Scale[Pos.Length - 1], Scale[Pos.Length - 1]);
            }
            else if (PlayerItem.Key <= 0)
            {
                PlayerItem.Value.CityPlayer.transform.position = Pos[0].transform.position;
                PlayerItem.Value.CityPlayer.transform.rotation = Pos[0].transform.rotation;
                PlayerItem.Value.CityPlayer.transform.localScale = new Vector3(Scale[0], Scale[0], Scale[0]);
            }
            else
            {
                PlayerItem.Value.CityPlayer.transform.position = Pos[PlayerItem.Key].transform.position;
                PlayerItem.Value.CityPlayer.transform.rotation = Pos[PlayerItem.Key].transform.rotation;
                PlayerItem.Value.CityPlayer.transform.localScale = new Vector3(Scale[PlayerItem.Key], Scale[PlayerItem.Key], Scale[PlayerItem.Key]);
            }
        }

        // When slot 3 holds the machine already in use, as it does when called from Start,
        // UpdateNowPlayer sends nothing.
        UpdateNowPlayer();
        UpdateItem();

        // If a UI_BagShow exists in the scene, its PlayerCreate runs after this carousel has been
        // rebuilt.
        UI_BagShow bagShow = FindObjectOfType<UI_BagShow>();
        if (bagShow != null)
        {
            bagShow.PlayerCreate();
        }
    }

    /// <summary>
    /// Syncs NowMachineID with slot 3. When that machine is owned and differs from UseMachineDefID,
    /// it sends PK_EditMachine_MiteVia_CMD for it; unowned or already-used machines send nothing.
    /// </summary>
    public void UpdateNowPlayer()
    {
        NowMachineID = Player[3].Id;
        if (!Hero.playerData.MachineDataList.ContainsKey(NowMachineID))
        {
            return;
        }
        if (Hero.playerData.UseMachineDefID == NowMachineID)
        {
            return;
        }
        Global.Send(new PK_EditMachine_MiteVia_CMD { EditMachineDefID = NowMachineID }, true);
    }

    /// <summary>
    /// Shows the max-level effect and hides the level-up button when the center machine's level
    /// equals its MaxLevel, and does the reverse otherwise. It reads MachineDataList[NowMachineID]
    /// directly, so the center machine must be owned.
    /// </summary>
    public void UpdateLvUp()
    {
        MachineDef MachineItem = MachineParser.MachineDefInfos[NowMachineID];
        if (MachineItem.MaxLevel == Hero.playerData.MachineDataList[NowMachineID].Level)
        {

            Effect.SetActive(true);
            LvUpBut.SetActive(false);
        }
        else
        {
            LvUpBut.SetActive(true);
            Effect.SetActive(false);
        }
    }

    /// <summary>
    /// Subscribes to the static FingerGestures drag events. OnDisable removes the same handlers, so
    /// a disabled carousel stops reacting to drags.
    /// </summary>
    void OnEnable()
    {
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
    }

    void OnDisable()
    {
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;

    }
    /// <summary>
    /// Latches after the first move of a drag, so one drag shifts the carousel by at most one slot;
    /// OnDragEnd clears it.
    /// </summary>
    bool IsDrag = false;
    void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        float Screenx = Screen.width * 0.5f;
        if (Screenx > fingerPos.x && MessageCanMove)
            return;//Check上下滑动
        if (IsDrag)
            return;
        if (!IsCanMove)
            return;

        // A negative delta.x shifts machines toward lower keys. A zero delta.x moves nothing but
        // still sets the latch, so that drag is used up.
        if (delta.x < 0)
            NewPos(true);

        if (delta.x > 0)
            NewPos(false);

        IsDrag = true;
    }

    void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        IsDrag = false;
    }
    /// <summary>
    /// Shifts every key by one while keeping the same machine objects, then animates them. Left
    /// lowers every key unless the highest key is already 3, so the last machine cannot leave the
    /// center; right raises every key unless the lowest key is already 3. Example: keys 3,4,5
    /// shifted left become 2,3,4, and the machine that was at 4 moves to the center.
    /// </summary>
    public void NewPos(bool IsLeft)
    {
        Dictionary<int, UI_CityPlayer> TempPl = new Dictionary<int, UI_CityPlayer>();
        // Needs at least two machines; with only one there is nothing to bring to the center.
        if (Player.Count < 2)
            return;

        if (IsLeft)//左
        {
            int PlIndex = -1;
            foreach (KeyValuePair<int, UI_CityPlayer> Pl in Player)
            {
                if (PlIndex < Pl.Key)
                {
                    PlIndex = Pl.Key;
                }
            }
            if (PlIndex == 3)
                return;
            // A new dictionary is built because Player's keys cannot be changed in place while it
            // is being iterated.
            foreach (KeyValuePair<int, UI_CityPlayer> Pl in Player)
            {
                TempPl.Add(Pl.Key - 1, Player[Pl.Key]);
            }
            Player = TempPl;
        }
        else//右
        {
            // Starting the search at 6 is enough, because the run of keys always contains 3 and so
            // its minimum is at most 3.
            int PlIndex = 6;
            foreach (KeyValuePair<int, UI_CityPlayer> Pl in Player)
            {
                if (PlIndex > Pl.Key)
                {
                    PlIndex = Pl.Key;
                }
            }
            if (PlIndex == 3)
                return;
            foreach (KeyValuePair<int, UI_CityPlayer> Pl in Player)
            {

                TempPl.Add(Pl.Key + 1, Player[Pl.Key]);
            }
            Player = TempPl;
        }
        MovePos();
    }

    /// <summary>
    /// Tweens every city model from its current pose to the pose of its slot, clamping keys at or
    /// above 6 to Pos[6] and keys at or below 0 to Pos[0]. It then refreshes the selected machine
    /// and the level-up state. Position tweens take 1 second and scale tweens 0.5 seconds; the
    /// rotation duration is not set here.
    /// </summary>
    public void MovePos()
    {
        int End = Pos.Length - 1;
        foreach (KeyValuePair<int, UI_CityPlayer> Pl in Player)
        {
            // All three tween components are added together, once per model, so the presence of
            // TweenPosition stands for all three.
            if (Pl.Value.CityPlayer.GetComponent<TweenPosition>() == null)
            {
                Pl.Value.CityPlayer.AddComponent<TweenPosition>();
                Pl.Value.CityPlayer.AddComponent<TweenRotation>();
                Pl.Value.CityPlayer.AddComponent<TweenScale>();
            }
            if (Pl.Key >= End)
            {
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().from = Pl.Value.CityPlayer.transform.position;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().to = Pos[End].transform.position;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().worldSpace = true;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().duration = 1;
                // The easing curve is copied from a TweenPosition on this carousel's own
                // GameObject, which must exist.
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().animationCurve = GetComponent<TweenPosition>().animationCurve;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().Play();

                Pl.Value.CityPlayer.GetComponent<TweenRotation>().from = Pl.Value.CityPlayer.transform.eulerAngles;
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().to = Pos[End].transform.eulerAngles;
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().Play();

                Pl.Value.CityPlayer.GetComponent<TweenScale>().from = Pl.Value.CityPlayer.transform.localScale;
                Pl.Value.CityPlayer.GetComponent<TweenScale>().to = new Vector3(Scale[End], Scale[End], Scale[End]);
                Pl.Value.CityPlayer.GetComponent<TweenScale>().duration = 0.5f;
                Pl.Value.CityPlayer.GetComponent<TweenScale>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenScale>().Play();
            }
            else if (Pl.Key <= 0)
            {
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().from = Pl.Value.CityPlayer.transform.position;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().to = Pos[0].transform.position;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().worldSpace = true;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().duration = 1;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().animationCurve = GetComponent<TweenPosition>().animationCurve;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().Play();

                Pl.Value.CityPlayer.GetComponent<TweenRotation>().from = Pl.Value.CityPlayer.transform.eulerAngles;
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().to = Pos[0].transform.eulerAngles;
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().Play();

                Pl.Value.CityPlayer.GetComponent<TweenScale>().from = Pl.Value.CityPlayer.transform.localScale;
                Pl.Value.CityPlayer.GetComponent<TweenScale>().to = new Vector3(Scale[0], Scale[0], Scale[0]);
                Pl.Value.CityPlayer.GetComponent<TweenScale>().duration = 0.5f;
                Pl.Value.CityPlayer.GetComponent<TweenScale>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenScale>().Play();
            }
            else
            {
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().from = Pl.Value.CityPlayer.transform.position;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().to = Pos[Pl.Key].transform.position;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().worldSpace = true;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().duration = 1;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().animationCurve = GetComponent<TweenPosition>().animationCurve;
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenPosition>().Play();

                Pl.Value.CityPlayer.GetComponent<TweenRotation>().from = Pl.Value.CityPlayer.transform.eulerAngles;
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().to = Pos[Pl.Key].transform.eulerAngles;
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenRotation>().Play();

                Pl.Value.CityPlayer.GetComponent<TweenScale>().from = Pl.Value.CityPlayer.transform.localScale;
                Pl.Value.CityPlayer.GetComponent<TweenScale>().to = new Vector3(Scale[Pl.Key], Scale[Pl.Key], Scale[Pl.Key]);
                Pl.Value.CityPlayer.GetComponent<TweenScale>().duration = 0.5f;
                Pl.Value.CityPlayer.GetComponent<TweenScale>().ResetToBeginning();
                Pl.Value.CityPlayer.GetComponent<TweenScale>().Play();
            }
        }
        // The center is read back from Player, so NowMachineID and the level-up button follow the
        // new slot 3 at once, before the tweens finish.
        UpdateNowPlayer();
        UpdateLvUp();
    }

    /// <summary>
    /// Passes the center machine to the level-up screen through the static UI_Machine.MachineItemID
    /// before opening UI_LvUp.
    /// </summary>
    public void OpenLeveUp()
    {
        UI_Machine.MachineItemID = NowMachineID;
        GameGlobal.OpenInterface("UI_LvUp");
    }


}
