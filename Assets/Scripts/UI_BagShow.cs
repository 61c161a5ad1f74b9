/*
 * Shows the player's machines as 3D models in the bag screen and lets a horizontal drag on the
 * left half of the screen move them between stand positions. It also handles choosing, buying and
 * the buy dialog for the machine held under key 3. PlayerCreate runs shortly after Start, parents
 * every model under BinPos and snaps each one to the Pos slot that matches its dictionary key.
 * Each drag calls NewPos. NewPos has UI_PlayerShow reassign the keys, tweens every model to its
 * new slot, and then refreshes the bag, the buy button and the remaining time. After each refresh,
 * PlayerList refers to the same dictionary object as PlayerShwo.Player.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
using Common;


public class UI_BagShow : MonoBehaviour {
	/// <summary>
	/// Half the screen width in pixels, set in Start; drags whose finger x is greater than this are
	/// ignored, so only the left half of the screen steers the models.
	/// </summary>
	public int                             ScreenX;
	public UITexture[]                     BagShowTexture    = new UITexture[2];    //  背包展示的图片的贴图
	public GameObject                      PlayerPos;                               //  第二个玩家的位置 
	/// <summary>
	/// Set in Start to Pos.Length / 2 with integer division, so three slots give 1 and five give 2;
	/// EditMachine reads the machine under this key.
	/// </summary>
	public int                             PlayerIndex;                             //  当前玩家的索引值
	public UI_Bag                          Bag;                                     //  背包
	public Dictionary<int , UI_CityPlayer> PlayerList        = new Dictionary<int, UI_CityPlayer>();      //  玩家列表
	public Transform[]                     Pos               = new Transform[3]; 	    //  玩家该放的位置
	public UI_PlayerShow                   PlayerShwo        = new UI_PlayerShow();     
	/// <summary>
	/// While IsClick is true, Update turns the machine under key 3 every frame in the direction
	/// IsLeft gives; both are public and set from outside this class.
	/// </summary>
	public bool                            IsClick                                ;   //  判断是否处于点击状态
	public bool                            IsLeft                                 ;   //  旋转方向
	public Transform                       BinPos                                 ;   //  背包展示的主角节点
	public UITexture                       MachineTexture                         ;   //  购买机械的贴图
	public GameObject			           IsBuyUI                                ;	//  判断是否购买的UI
	public UILabel						   MachineName                            ;	//  机械名字
	public UILabel						   MachineMoney                           ;	//	购买机械所需要的钱
	public GameObject                      Button                                 ;	//  购买和修改按钮
	public UILabel                         LastTime                               ;   ///  该机械的剩余使用时间
	bool                                   IsDrag                                 ;	//  是否正在拖动
	/// <summary>
	/// Counts up in Update while IsDepth is set, and is reset to 0 with IsDepth cleared once it
	/// passes DepthTiemMax, so each NewPos opens a window of about one second.
	/// </summary>
	float                                  DepthTiem                              ;	//  深度画线所用时间
	bool                                   IsDepth                                ;	//  判断是否要深度画线
	float								   DepthTiemMax		     = 1.0f            ;	//	深度画线的时间
	/// <summary>
	/// Degrees per second around the world up axis; at 60 frames per second one frame turns the
	/// machine by 120 × 1/60 = 2 degrees.
	/// </summary>
	float								   Speed		     = 120.0f          ;	//	每秒旋转的速度

	void Start () 
	{
		//  获取UI_PlayerShow的脚本
		PlayerShwo = GameObject.FindObjectOfType<UI_PlayerShow>();
		ScreenX    = Screen.width / 2;
		PlayerIndex = Pos.Length/2;

		// PlayerCreate reads PlayerShwo.Player, so it runs 0.4 seconds later rather than inside
		// Start.
		Invoke("PlayerCreate" , 0.4f);
	}
	/// <summary>
	/// 玩家创造
	/// </summary>
	public void PlayerCreate()
	{
		// Clearing BinPos first stops a repeated call from stacking a second copy of each model
		// under it.
		NGUITools.DestroyChildren( BinPos );
		PlayerList = PlayerShwo.Player;

		//  创建背包展示的背包卡机器
		foreach( var item in PlayerShwo.Player )
		{
			Common.Helper.Bind( BinPos , item.Value.BagPlayer , false );
		}

		foreach( var item in PlayerList )
		{
			// Keys are clamped onto slots: 6 or more go to the last slot, 0 or less go to slot 0,
			// and any other key uses the slot with the same index, so key 2 takes Pos[2].
			if( item.Key >= 6 )
			{
				item.Value.BagPlayer.transform.position    = Pos[Pos.Length-1].transform.position;
				item.Value.BagPlayer.transform.eulerAngles = Pos[Pos.Length-1].transform.eulerAngles;
			}else
			if( item.Key <= 0 )
			{
				item.Value.BagPlayer.transform.position    = Pos[0].transform.position;
				item.Value.BagPlayer.transform.eulerAngles = Pos[0].transform.eulerAngles;
			}else
			{
				item.Value.BagPlayer.transform.position    = Pos[item.Key].transform.position;
				item.Value.BagPlayer.transform.eulerAngles = Pos[item.Key].transform.eulerAngles;
			}
		}

		// The remaining-time label is written only for a machine found in MachineDataList;
		// otherwise it keeps its previous text.
		if (!Hero.playerData.MachineDataList.ContainsKey (UI_PlayerShow.NowMachineID))
			return;

		LastTime.text = GameGlobal.GetTimeStr ((Hero.playerData.MachineDataList[UI_PlayerShow.NowMachineID] as TimeData).UseTimer);
	}
	/// <summary>
	/// 玩家动态移动
	/// </summary>
	public void MovePos( bool IsLeft )
	{
		// LastIndex is the last valid slot index. Keys at or past it all pile onto that slot, and keys
		// at or below zero pile onto slot 0.
		int LastIndex = Pos.Length - 1;
		foreach( var item in PlayerList )
		{
			// Both tweens are added together on the first call, so testing for TweenPosition alone
			// shows that TweenRotation exists too.
			if( item.Value.BagPlayer.GetComponent<TweenPosition>() == null )
			{
				item.Value.BagPlayer.AddComponent<TweenPosition>();
				item.Value.BagPlayer.AddComponent<TweenRotation>();
			}

			if( item.Key >= LastIndex )
			{
				// Each tween starts from the model's current world position, so a drag that
				// arrives mid-tween carries on from wherever the model is instead of jumping.
				item.Value.BagPlayer.GetComponent<TweenPosition>().from = item.Value.BagPlayer.transform.position;
				item.Value.BagPlayer.GetComponent<TweenPosition>().to   = Pos[LastIndex].transform.position;
				item.Value.BagPlayer.GetComponent<TweenPosition>().worldSpace = true;
				item.Value.BagPlayer.GetComponent<TweenPosition>().duration   = 1f;
				item.Value.BagPlayer.GetComponent<TweenPosition>().ResetToBeginning();
				item.Value.BagPlayer.GetComponent<TweenPosition>().Play();

				item.Value.BagPlayer.GetComponent<TweenRotation>().from = item.Value.BagPlayer.transform.eulerAngles;
				item.Value.BagPlayer.GetComponent<TweenRotation>().to   = Pos[LastIndex].transform.eulerAngles;
				// No duration is set on TweenRotation, so it runs with whatever duration the
				// component already has.
				item.Value.BagPlayer.GetComponent<TweenRotation>().ResetToBeginning();
				item.Value.BagPlayer.GetComponent<TweenRotation>().Play();
			}else
			if( item.Key <= 0 )
			{
				item.Value.BagPlayer.GetComponent<TweenPosition>().from = item.Value.BagPlayer.transform.position;
				item.Value.BagPlayer.GetComponent<TweenPosition>().to   = Pos[0].transform.position;
				item.Value.BagPlayer.GetComponent<TweenPosition>().worldSpace = true;
				item.Value.BagPlayer.GetComponent<TweenPosition>().duration = 1f;
				item.Value.BagPlayer.GetComponent<TweenPosition>().ResetToBeginning();
				item.Value.BagPlayer.GetComponent<TweenPosition>().Play();

				// A model already at zero rotation is not turned toward its slot; only its
				// position tweens.
				if( item.Value.BagPlayer.transform.eulerAngles != new Vector3(0,0,0) ) 
				{
					item.Value.BagPlayer.GetComponent<TweenRotation>().from = item.Value.BagPlayer.transform.eulerAngles;
					item.Value.BagPlayer.GetComponent<TweenRotation>().to   = Pos[0].transform.eulerAngles;
					item.Value.BagPlayer.GetComponent<TweenRotation>().ResetToBeginning();
					item.Value.BagPlayer.GetComponent<TweenRotation>().Play();
				}
			}else
			{
				item.Value.BagPlayer.GetComponent<TweenPosition>().from = item.Value.BagPlayer.transform.position;
				item.Value.BagPlayer.GetComponent<TweenPosition>().to   = Pos[item.Key].transform.position;
				item.Value.BagPlayer.GetComponent<TweenPosition>().worldSpace = true;
				// Middle slots move in 0.8 seconds, while the two end slots take 1 second.
				item.Value.BagPlayer.GetComponent<TweenPosition>().duration   = 0.8f;
				item.Value.BagPlayer.GetComponent<TweenPosition>().ResetToBeginning();
				item.Value.BagPlayer.GetComponent<TweenPosition>().Play();

				if( item.Value.BagPlayer.transform.eulerAngles != new Vector3(0,0,0) ) 
				{
					item.Value.BagPlayer.GetComponent<TweenRotation>().from = item.Value.BagPlayer.transform.eulerAngles;
					item.Value.BagPlayer.GetComponent<TweenRotation>().to   = Pos[item.Key].transform.eulerAngles;
					item.Value.BagPlayer.GetComponent<TweenRotation>().ResetToBeginning();
					item.Value.BagPlayer.GetComponent<TweenRotation>().Play();
				}
			}
		}
	}
	/// <summary>
	/// 手指操作相关
	/// </summary>
	void OnEnable() 
	{
		FingerGestures.OnDragMove += FingerGestures_OnDragMove;   // 绑定滑动
		FingerGestures.OnDragEnd  += FingerGestures_OnDragEnd;    // 绑定手指离开屏幕
	}

	void OnDisable()
	{
		FingerGestures.OnDragMove -= FingerGestures_OnDragMove;   // 解除绑定滑动
		FingerGestures.OnDragEnd  -= FingerGestures_OnDragEnd;    // 解除绑定手指离开屏幕
	}

	void FingerGestures_OnDragMove( Vector2 fingerPos , Vector2 delta )
	{
		if( ScreenX < fingerPos.x )
			return;

		// IsDrag lets each drag gesture move the models only once, until OnDragEnd clears it; a
		// first move with delta.x of exactly 0 still sets it, so that gesture moves nothing.
		if( !IsDrag )
		{
			// A leftward drag (negative x) passes true to NewPos, and a rightward drag passes
			// false.
			if( delta.x < 0 )
			{
				NewPos( true );
			}			
			if( delta.x > 0 )
			{
				NewPos( false );
			}
			IsDrag = true;
		}
	}

	void FingerGestures_OnDragEnd( Vector2 fingerPos )
	{
		IsDrag = false;
	}

	void Update()
	{
		if( IsDepth )
		{
			DepthTiem += Time.deltaTime;

			if( DepthTiem > DepthTiemMax )
			{
				DepthTiem = 0;
				IsDepth   = false;
			}
		}

		if( !IsClick )
			return;

		Rotation( IsLeft );
	}
	/// <summary>
	/// 机器旋转
	/// </summary>
	public void Rotation( bool IsLeft )
	{
		// Key 3 must be present in PlayerList; IsLeft adds to the yaw and its absence subtracts.
		if( IsLeft )
		{
			PlayerList[3].BagPlayer.transform.eulerAngles += Vector3.up * Time.deltaTime * Speed;
		}else
		{
			PlayerList[3].BagPlayer.transform.eulerAngles -= Vector3.up * Time.deltaTime * Speed;
		}
	}
	/// <summary>
	/// 创建新的站位
	/// </summary>
	public void NewPos( bool IsLeft )
	{
		DepthTiem = 0;
		IsDepth   = true;
		// Order matters: UI_PlayerShow reassigns the keys first, and PlayerList is re-read next,
		// so MovePos and the key-3 lookups below see the new arrangement.
		PlayerShwo.NewPos( IsLeft );
		PlayerShwo.MovePos();
		PlayerList = PlayerShwo.Player;
		MovePos( IsLeft );
		UI_PlayerShow.NowMachineID = PlayerList[3].Id;
		Bag.UpdateItemIcon();

		// The buy button shows only for a machine the player does not own yet.
		if( !Hero.playerData.MachineDataList.ContainsKey( PlayerList[3].Id ) )
		{
			Button.SetActive(true);
		}else
		{
			Button.SetActive(false);
		}

		if (!Hero.playerData.MachineDataList.ContainsKey (UI_PlayerShow.NowMachineID))
			return;

		LastTime.text = GameGlobal.GetTimeStr ((Hero.playerData.MachineDataList[UI_PlayerShow.NowMachineID] as TimeData).UseTimer);
	}
	/// <summary>
	/// 选用当前机械
	/// </summary>
	public void EditMachine()
	{
		// NowMachineID changes even for an unowned machine, but the edit command is sent only when
		// the machine is in MachineDataList.
		UI_PlayerShow.NowMachineID = PlayerList[PlayerIndex].Id;
		if(!Hero.playerData.MachineDataList.ContainsKey( PlayerList[PlayerIndex].Id ) )
		{
			return;
		}

		Global.Send(new PK_EditMachine_MiteVia_CMD()
		            {
			EditMachineDefID = UI_PlayerShow.NowMachineID,
		}
		,true);
	}
	/// <summary>
	/// 购买机器
	/// </summary>
	public void Buy()
	{
		// Without a machine under key 3 nothing happens; otherwise the dialog is closed and the id
		// removed from Bag.DontHaveMachine right after the send call.
		if( PlayerList.ContainsKey(3) )
		{
			// The same 20002 key selects the shop list that UIIsBuy reads prices from, and
			// BuyItemIndex is this machine's index in that list.
			Global.Send( new PK_Buy_MiteVia_SYN()
			            { 
				ShopIndex     = 20002 ,
				BuyItemIndex  = PlayerList[3].ShopIndex ,
			},true );
			IsBuyUI.SetActive(false);
			Bag.DontHaveMachine.Remove( PlayerList[3].Id );
		}
	}
	/// <summary>
	/// 更新购买按钮
	/// </summary>
	public void UpdateBuy()
	{
		// Uses the same ownership test as NewPos, so the button can be refreshed after ownership
		// changes.
		if(!Hero.playerData.MachineDataList.ContainsKey( PlayerList[3].Id ) )
		{
			Button.SetActive(true);
		}else
		{
			Button.SetActive(false);
		}
	}
	/// <summary>
	/// 不购买机器
	/// </summary>
	public void NoBuy()
	{
		IsBuyUI.SetActive(false);
	}
	/// <summary>
	/// 更新购买UI信息
	/// </summary>
	public void UIIsBuy()
	{
		IsBuyUI.SetActive(true);
		List< ShopDef_MiteVia > list;
		list = ShopParser.ShopDefInfos[20002] ;
		// BuyPrice[0] is shown unless it is 0, in which case BuyPrice[1] is shown: prices {0, 500}
		// display 500, and {300, 0} display 300.
		if( list[PlayerList[3].ShopIndex].BuyPrice[0] == 0 )
		{
			MachineMoney.text = list[PlayerList[3].ShopIndex].BuyPrice[1].ToString();
		}else
		{
			MachineMoney.text = list[PlayerList[3].ShopIndex].BuyPrice[0].ToString();
		}
		MachineName.text  = MachineParser.MachineDefInfos[PlayerList[3].Id].Name;
	}
}
