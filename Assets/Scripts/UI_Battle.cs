/*
 * Drives the in-battle HUD. It chooses which panels show for the current GameGlobal.SceneName,
 * fills the quick-skill slots and skill-point dots, builds the PVE task list and counts down the
 * round clock. Start zeroes the skill points, then runs JudgeIsItem, ShowItem and UpdateTask
 * before setting up each skill slot from Hero.playerData. Awake stores the instance in
 * GameGlobal.UI_BattleObj so the public refresh methods can be reached from elsewhere. The clock
 * runs from FixedUpdate and lowers GameGlobal.OneRoundTime once per counted second.
 */
using UnityEngine;
using System.Collections.Generic;
using MiteVia;
using Common;


/// <summary>
/// 对战界面脚本
/// </summary>
public class UI_Battle : MonoBehaviour {
	public GameObject PVE;
	public GameObject PVP;
	/// <summary>
	/// Term and TermNum are parallel by index: the same slot holds a task's text and its progress.
	/// </summary>
	public List<UILabel> Term                    =new List<UILabel>();      //  任务
	public List<UILabel> TermNum                 =new List<UILabel>();      //  任务数量
	public List<GameObject> list                 =new List<GameObject>();
	public List<GameObject> ItemList				=new List<GameObject>();   //  道具列表
	public UILabel       AccomplishLabel         ;                          //  任务完成度
	public GameObject    TimeNum                 ;                          //  时间数字
	public GameObject    PlayerGrid              ;                          //  玩家表格
	public int           PlayerId                ;                          //  玩家的Id
	public GameObject    ItemBag                 ;                          //  道具背包
	public UILabel       BodySize	             ;                          //  玩家所占人数
	/// <summary>
	/// Seconds left until the clock label next changes; UpdateTime lowers it by 0.02 per fixed step
	/// and resets it to 1.
	/// </summary>
	private float        TickTime                = 1.0f;
	public GameObject    SkillEffect             ;                          //  技能输满的特效
	public UILabel       CurRankNum              ;                          //  当前排名
	public List<GameObject> SkillList            = new List<GameObject>();  //  技能列表
	public List<GameObject> DianList             = new List<GameObject>();  //  技能点列表
	public UILabel       BossHp                  ;                          //  BOSS血量
	public UISlider      BossSlider              ;                          //  BOSS的血量滑块
	public GameObject    OLPVE                   ;                          //  世界BOSS玩法
	/// <summary>
	/// HUD row for each team, keyed by team id; UpdateTeamNumList writes the team name and summed
	/// body size into it.
	/// </summary>
	public Dictionary< int , UI_PlayerItem > TeamList   = new Dictionary<int, UI_PlayerItem>(); 
	public Dictionary< int , int > TeamNumList   = new Dictionary<int, int>(); 


	void Awake()
	{
		//  存放自己这个脚本
		GameGlobal.UI_BattleObj = this;
	}
	/// <summary>
    /// 更新器小队的信息
	/// </summary>
	public void UpdateTeamNumList( int TeamId )
	{
		if( !GameGlobal.TeamList.ContainsKey( TeamId ) )
			return;

        // A new dictionary is made on every call, so TeamNumList holds only the team updated most
        // recently.
        TeamNumList = new Dictionary<int, int>();
		int TeamBodySize = 0;
		// Sums BodySize over the team's members and skips null or destroyed entries and objects
		// without an ActorBase; members of size 3 and 5 plus a destroyed one give 8.
		for( int i = 0 ; i < GameGlobal.TeamList[TeamId].Count ; i++ )
		{
			if( GameGlobal.TeamList[TeamId][i] == null )
				continue;

			ActorBase Actor = GameGlobal.TeamList[TeamId][i].GetComponent<ActorBase>();

			if( Actor == null )
				continue;

			TeamBodySize += Actor.BodySize;
		}
		TeamNumList[TeamId] = TeamBodySize;


		// The HUD row is optional: without one the sum is stored but nothing is displayed.
		if( !TeamList.ContainsKey( TeamId ) )
			return;

		if( TeamList[TeamId] == null )
			return;

		TeamList[TeamId].TeamName       = TeamId +"队";
		TeamList[TeamId].TeamBodySize   = TeamBodySize;
		TeamList[TeamId].UpdateTeamInfo();
	}
	void Start()
	{
		//  清空之前的技能点
		Hero.playerData.SkillBag.SkillPoint = 0;
		// Points are zeroed before ShowItem, so every dot starts hidden and the full-points effect
		// starts off.
		JudgeIsItem();
		ShowItem();
		UpdateTask();

		//  展示技能的图片
		for( int i = 0 ; i < SkillList.Count ; i++ )
		{
			// Drag is switched on first and off again below for empty slots, unknown skills and
			// the listed skill types.
			SkillList[i].transform.GetChild(0).gameObject.GetComponent<DragDropItem>().enabled = true;
			// Each quick slot i holds an index into SkillBag.items, or -1 for an empty slot, so
			// QuickSkillBag needs at least SkillList.Count entries.
			int index = Hero.playerData.QuickSkillBag[i];
			//  如果返回-1 或者大于背包的道具数量那么直接放弃
			if( index == -1 || index >= Hero.playerData.SkillBag.items.Count )
			{
				SkillList[i].transform.GetChild(0).gameObject.GetComponent<DragDropItem>().enabled = false;
				SkillList[i].transform.GetChild(0).gameObject.GetComponent<UI_ItemUse>().UpdateItem();
				continue;
			}
			//  获取物品的Id
			int skillId = Hero.playerData.SkillBag.items[index].DefId;
			//  没有这个物品直接返回
			if( !SkillParser.SkillDefInfos.ContainsKey( skillId ) )
			{
				SkillList[i].transform.GetChild(0).gameObject.GetComponent<DragDropItem>().enabled = false;
				SkillList[i].transform.GetChild(0).gameObject.GetComponent<UI_ItemUse>().UpdateItem();
				continue;
			}
			//  获取物品的定义
			SkillDef skillDef = SkillParser.SkillDefInfos[skillId];
			// UI_ItemUse receives the skill id before UpdateItem, so it refreshes with this skill.
			SkillList[i].transform.GetChild(0).gameObject.GetComponent<UI_ItemUse>().SkillDefID = skillId;
			SkillList[i].transform.GetChild(0).gameObject.GetComponent<UI_ItemUse>().UpdateItem(); 
			//  展示图片
			GameGlobal.SetItemIcon( SkillList[i].transform.GetChild(0).gameObject , skillDef.ImageName );
			//  根据技能的类型区分可不可以拖动
			if( skillDef.SkillType == "1" || skillDef.SkillType == "2" || skillDef.SkillType == "3" || skillDef.SkillType == "8" 
			   || skillDef.SkillType == "51" || skillDef.SkillType == "52" || skillDef.SkillType == "53"  )
			{
				SkillList[i].transform.GetChild(0).gameObject.GetComponent<DragDropItem>().enabled = false;
			}
		}
	}

	/// <summary>
	/// 更新玩法
	/// </summary>
    public void UpdateTask() 
    {
		//  判断当前游戏玩法
		switch( GameGlobal.SceneName )
		{
		// Only the PVE case builds the task list; the online PVE case switches to the world-boss
		// panel, the two PVP cases only hide panels, and any other scene name changes nothing.
		case "MiteVia_OnLinePVE":
			PVE.SetActive(false);
            OLPVE.SetActive(true);
			break;

		case "MiteVia_OnLinePVP_Team":
			PVE.SetActive(false);
			OLPVE.SetActive( false );
			break;

		case "PVP":
			PVE.SetActive(false);
			OLPVE.SetActive( false );
			break;
		
		case "PVE":
			OLPVE.SetActive( false );
			PVP.SetActive(false);
			// An unknown BattleDefID returns with the panels already switched but the task labels
			// untouched.
			if( !BattleParser.BattleDefInfos.ContainsKey( GameGlobal.BattleDefID ) )
				return;

			//  获取当前需要完成的关卡
			BattleDef battleDef = BattleParser.BattleDefInfos[ GameGlobal.BattleDefID ];
			//  清空之前存储的所有任务
			for( int i = 0 ; i < Term.Count ; i++ )
			{
				Term[i].text = string.Empty;
			}
			// DoneNum counts tasks already met, and index is the next free Term slot, so tasks
			// fill the slots in order with no gaps while slots remain.
			int DoneNum = 0;
			int index = 0;

			//  剧情引导
			if( GameGlobal.curPlayerObj && ( GameGlobal.curPlayerObj.GetComponent<ActorBase>().BodySize >= 5 ) )
			{
				GameGlobal.CheckTeach( 3 );
			}

			//  判断是否存在吞噬道具的任务
			if( index < Term.Count && battleDef.LimitEatItemNum != 0 )
			{
				//  吞噬道具任务文本
				Term[index].text = ( index + 1 ) + "吞噬" + battleDef.LimitEatItemNum + "个道具";
				TermNum[index].text = GameGlobal.EatItemNum + " / " + battleDef.LimitEatItemNum;
				// A task counts as done once its count reaches the limit, so 4 eaten against a
				// limit of 4 adds 1. Tasks with a limit of 0 are left out, so with LimitEatItemNum
				// 0 and LimitEatPlayerNum 3 the player task takes slot 0 and reads as task 1.
				DoneNum = (battleDef.LimitEatItemNum <= GameGlobal.EatItemNum ) ? DoneNum + 1 : DoneNum + 0;

				//  运行变色提示脚本
				if( Term[index].gameObject.GetComponent<ChangeLabel>() != null )
				{
					Term[index].gameObject.GetComponent<ChangeLabel>().UpdateText();
				}

				index++;
			}
			//  判断是否存在吞噬玩家的任务
			if( index < Term.Count && battleDef.LimitEatPlayerNum != 0 )
			{
				//  吞噬玩家任务文本
				Term[index].text   = ( index + 1 ) + "吞噬" + battleDef.LimitEatPlayerNum + "名玩家";
				TermNum[index].text = GameGlobal.EatPlayerNum + " / " + battleDef.LimitEatPlayerNum;
				DoneNum = (battleDef.LimitEatPlayerNum <= GameGlobal.EatPlayerNum ) ? DoneNum + 1 : DoneNum + 0;
				//  运行变色提示脚本
				if( Term[index].gameObject.GetComponent<ChangeLabel>() != null )
				{
					Term[index].gameObject.GetComponent<ChangeLabel>().UpdateText();
				}

				index++;
			}
			//  判断是否存在吞噬球的任务
			if( index < Term.Count && battleDef.LimitEatBallsNum != 0 )
			{
				// 吞噬能量任务文本
				Term[index].text   = ( index + 1 ) + "吞噬" + battleDef.LimitEatBallsNum + "个能量";
				TermNum[index].text = GameGlobal.EatBallsNum + " / " + battleDef.LimitEatBallsNum;
				DoneNum = (battleDef.LimitEatBallsNum <= GameGlobal.EatBallsNum ) ? DoneNum + 1 : DoneNum + 0;
				//  运行变色提示脚本
				if( Term[index].gameObject.GetComponent<ChangeLabel>() != null )
				{
					Term[index].gameObject.GetComponent<ChangeLabel>().UpdateText();
				}

				index++;
			}
			//  判断是否存在使用分身的任务
			if( index < Term.Count && battleDef.LimitUseSplitNum != 0 )
			{
				// 使用分身任务文本
				Term[index].text   = ( index + 1 ) + "使用" + battleDef.LimitUseSplitNum + "次分身";
				TermNum[index].text = GameGlobal.UseSplitNum + " / " + battleDef.LimitUseSplitNum;
				DoneNum = (battleDef.LimitUseSplitNum <= GameGlobal.UseSplitNum ) ? DoneNum + 1 : DoneNum + 0;
				//  运行变色提示脚本
				if( Term[index].gameObject.GetComponent<ChangeLabel>() != null )
				{
					Term[index].gameObject.GetComponent<ChangeLabel>().UpdateText();
				}

				index++;
			}
			//  判断是否存在使用某个技能的任务
			if( index < Term.Count && battleDef.LimitUseSkillDefID != 0 )
			{
				//  判断是否存在这个技能的Id
				if( !SkillParser.SkillDefInfos.ContainsKey( battleDef.LimitUseSkillDefID ) )
					return;

				//  获取这个技能的定义信息
				SkillDef skillDef = SkillParser.SkillDefInfos[ battleDef.LimitUseSkillDefID ];

				//  设置使用技能的文本
				Term[index].text   = ( index + 1 ) + "使用技能" + skillDef.Name + battleDef.LimitUseSkillNum + "次";
				//  运行变色提示脚本
				if( Term[index].gameObject.GetComponent<ChangeLabel>() != null )
				{
					Term[index].gameObject.GetComponent<ChangeLabel>().UpdateText();
				}
				// A skill never used in this battle shows 0 and adds nothing to DoneNum.
				if( !GameGlobal.UseSkillList.ContainsKey( battleDef.LimitUseSkillDefID ) )
				{
					TermNum[index].text = "0 /" + battleDef.LimitUseSkillNum;
				}else
				{
					int UseNum = GameGlobal.UseSkillList[ battleDef.LimitUseSkillDefID ];
					TermNum[index].text =  UseNum  + " / " + battleDef.LimitUseSkillNum;
					// The skill task counts once the use count reaches the limit, as the others do.
					DoneNum += UseNum >= battleDef.LimitUseSkillNum ? 1 : 0;
				}
					
				index++;
			}

			// The denominator is a fixed 3. An early return on an unknown skill id skips this
			// line, so the label keeps its earlier text.
			AccomplishLabel.text = DoneNum + " / 3";
			break;
		}	
    }
	
	void Update()
    {

    }

    void FixedUpdate()
    {
		// The clock runs from FixedUpdate because UpdateTime subtracts a fixed 0.02 per call
		// instead of reading Time.deltaTime.
		UpdateTime();
    }
    /// <summary>
	/// 更新时间
    /// </summary>
    void UpdateTime()
    {
		// A value of zero stops the clock, and the label keeps its last text.
		if( GameGlobal.OneRoundTime == 0 )
			return;
		
			// With Unity's default fixed timestep of 0.02 seconds, this takes about 50 steps,
			// roughly one real second, per tick.
			TickTime -=0.02f;
			if(TickTime <= 0)
			{
				int Min  = GameGlobal.OneRoundTime / 60;
				int Ses  = GameGlobal.OneRoundTime % 60;
				// The label shows the value before the decrement, zero-padded: 125 seconds splits
				// into 2 and 5 and shows as 02:05.
				TimeNum.GetComponent<UILabel>().text = (Min < 10 ? "0" +Min.ToString() : Min.ToString() ) + ":" +  (Ses < 10 ? "0" +Ses.ToString() : Ses.ToString() );
				TickTime = 1.0f;
				GameGlobal.OneRoundTime--;
			}
    }

	/// <summary>
	/// 更新排名
	/// </summary>

	public void UpdateRanking()
	{
		if (GameGlobal.curPlayerObj != null)
		{
			BodySize.text = GameGlobal.curPlayerObj.GetComponent<ActorBase>().BodySize.ToString();
			// repositionNow asks the NGUI grid to lay out its rows again on its next update,
			// because ranks may have changed order.
			PlayerGrid.GetComponent<UIGrid>().repositionNow = true;
			CurRankNum.text = GameGlobal.CurRankNum.ToString();

			if( BodySize.gameObject.GetComponent<ChangeLabel>() != null )
			{
				BodySize.gameObject.GetComponent<ChangeLabel>().UpdateText();
			}
		}
	}
	/// <summary>
	/// 开启按键
	/// </summary>
	public void JudgeIsItem()
	{	
		// GameObject.Find returns only active objects, so SplitBtn must be active in the scene
		// when this runs, or SetActive is called on null; scene names outside these cases leave
		// both objects untouched.
		switch( GameGlobal.SceneName )
		{
		case "PVP":
			ItemBag.SetActive(true);
			GameObject.Find("SplitBtn").SetActive( false );
			break;

		case"MiteVia_OnLinePVE":
			ItemBag.SetActive(true);
			GameObject.Find("SplitBtn").SetActive( false );
			break;
		case "PVE":
			ItemBag.SetActive(true);
			GameObject.Find("SplitBtn").SetActive( false );
			break;
		
		case "MiteVia_OnLinePVP_Team":
			ItemBag.SetActive(true);
			GameObject.Find("SplitBtn").SetActive( false );
			break;
		}
	}
	/// <summary>
	/// 更新战场UI界面
	/// </summary>
	public void ShowItem()
	{
		//  技能点展示
		for( int i = 0 ; i < DianList.Count ; i++ )
		{
			// Dot i is shown when i is below SkillPoint, so 3 points show dots 0, 1 and 2.
			if( i >= Hero.playerData.SkillBag.SkillPoint )
			{
				DianList[i].SetActive( false );
			}else
			{
				DianList[i].SetActive( true );
			}
		}
		//  技能分身的特效展示
		if( Hero.playerData.SkillBag.SkillPoint != 5 )
		{
			// Any value other than exactly 5 hides the full-points effect.
			SkillEffect.SetActive( false );
		}else
		{
			SkillEffect.SetActive( true );
		}
	}
	/// <summary>
	/// 检测哪个技能上锁了
	/// </summary>
	public void CheckLock( bool Open )
	{
		// Locking puts the lock effect under child 1 of each quick slot that holds a valid item
		// index, in the PVP and team cases only. Each call adds another instance, and only
		// CheckLock(false) removes them.
		if( Open )
		{
			switch( GameGlobal.SceneName )
			{
				//  PVP模式
			case "PVP":
				for( int i = 0 ; i < Hero.playerData.QuickSkillBag.Count ; i++ )
				{
					int index = Hero.playerData.QuickSkillBag[i];
					if( index == -1 || index >= Hero.playerData.SkillBag.items.Count )
					{
						continue;
					}
					// The effect prefab is loaded from Resources under GameGlobal.GameEffectPath
					// and instantiated once per valid slot.
					GameObject Obj = Instantiate( Resources.Load( GameGlobal.GameEffectPath + "Effect_skill_suo") ) as GameObject;
					Common.Helper.Bind( SkillList[i].transform.GetChild(1) , Obj , false );
				}
				break;
				//  OnLine模式
			case"MiteVia_OnLinePVE":
				for( int i = 0 ; i < Hero.playerData.QuickSkillBag.Count ; i++ )
				{
					int index = Hero.playerData.QuickSkillBag[i];
					if( index == -1 || index >= Hero.playerData.SkillBag.items.Count )
					{
						continue;
					}
				}
				break;

				//  组队PVP模式
			case"MiteVia_OnLinePVP_Team":
				for( int i = 0 ; i < Hero.playerData.QuickSkillBag.Count ; i++ )
				{
					int index = Hero.playerData.QuickSkillBag[i];
					if( index == -1 || index >= Hero.playerData.SkillBag.items.Count )
					{
						continue;
					}
					GameObject Obj = Instantiate( Resources.Load( GameGlobal.GameEffectPath + "Effect_skill_suo") ) as GameObject;
					Common.Helper.Bind( SkillList[i].transform.GetChild(1) , Obj , false );
				}
				break;

			}
		}else
		{
			// Unlocking ignores the scene and clears every child under child 1 of each valid slot,
			// whatever created them.
			for( int i = 0 ; i < Hero.playerData.QuickSkillBag.Count ; i++ )
			{
				int index = Hero.playerData.QuickSkillBag[i];
				if( index == -1 || index >= Hero.playerData.SkillBag.items.Count )
				{
					continue;
				}

				Common.Helper.DestroyChildren( SkillList[i].transform.GetChild(1).gameObject );
			}
		}
	}
}
