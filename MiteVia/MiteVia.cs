using System;
using Common;

namespace MiteVia
{
/// <summary>
/// 消息：点赞
/// </summary>
[Serializable]
public class PK_Message_Like_MiteVia_CMD : IUserPacket
{
    //点赞的对方ID
    public int OtherUserID = 0;
    //点赞消息的id
    public int MessageIndex = -1;
    //点赞的消息数据
    public MessageData messageData = new MessageData();
}

/// <summary>
/// 消息：增加一条回复信息
/// </summary>
[Serializable]
public class PK_Message_AddSub_MiteVia_CMD : IUserPacket
{
    //添加回复的对方ID
    public Int32 OtherUserID = 0;
    //消息的id
    public Int32 MessageIndex = -1;
    //回复的消息数据
    public MessageSubData messageSubData = new MessageSubData();

    /// <summary>
    /// Also carries the parent message being replied to, alongside the reply itself.
    /// </summary>
    public MessageData messageData = new MessageData();
}

/// <summary>
/// 获取指定好友的一个最新战报
/// </summary>
[Serializable]
public class PK_GetOtherLastBattleSaveData_MiteVia_CMD : IUserPacket
{
    //获得的对方ID
    public int OtherUserID = 0;
    //战报数据
    public BattleSaveData data = new BattleSaveData();
}

/// <summary>
/// 道具：装备/脱下装备
/// </summary>
[Serializable]
public class PK_ItemEquip_MiteVia_CMD : IUserPacket
{
    /// <summary>
    /// 游戏Defs中的Machine数据表的ID
    /// 游戏Defs中的Item数据表的ID
    /// </summary>
    public int MachineDefID = -1;
    //脱下装备,给满足装备的Item物品,作为脱下物品放回背包
    public int ItemIndex = -1;
    /// <summary>
    /// Defaults to EquipPos_Null (-1), which lies outside the slot range 0 to 7, so an unset value
    /// never names a real slot.
    /// </summary>
    public EquipPos UnEquipPos = EquipPos.EquipPos_Null;
}


/// <summary>
/// 设置在线状态
/// </summary>
[Serializable]
public class PK_SetOnLineState_MiteVia_CMD : IUserPacket
{
    public bool IsOnLine = false;
}

/// <summary>
/// 获得一个指定好友的在线状态
/// </summary>
[Serializable]
public class PK_GetOtherOnLineState_MiteVia_CMD : IUserPacket
{
    /// <summary>
    /// Names the friend whose online state is asked for; IsOnLine starts false until filled in.
    /// </summary>
    public int OtherUserID = 0;
    public bool IsOnLine = false;
}

/// <summary>
/// 道具：使用
/// </summary>
[Serializable]
public class PK_ItemUse_MiteVia_CMD : IUserPacket
{
    /// <summary>
    /// 道具的索引
    /// </summary>
    public int ItemIndex = 0;
}

/// <summary>
/// 邮寄类型
/// </summary>
public enum MailType
{
	NullType = 0,
    System = 1,		//系统
	/// <summary>
	/// Takes 2, 3 and 4 implicitly by following System = 1, so inserting a member here renumbers
	/// every later type.
	/// </summary>
	PVP_Unline,		//离线PVP结果
	Snatch,			//抢夺
	Ore,			//出售/采集
}

/// <summary>
/// 成就图片类型
/// </summary>
public enum AchievementPictureType
{
    NullType = 0,
    Type_1 = 1,
    Type_2 = 2,
    Type_3 = 3,
    Type_4 = 4,
    Type_5 = 5
}

/// <summary>
/// 可见的类型
/// </summary>
public enum CanSeeType
{
    Type_All = 0,//全部可见
    Type_Good = 1,//好人卡可见
    ALL = Type_All,
    Own = Type_Good,
}
/// <summary>
/// 道具类型
/// </summary>
public enum ItemType
{
    NullType = 0,
    Type_0 = 0,
    Waste = 1,//1:杂物
    Equip = 2,//2:装备
    Type_3 = 3,
    Type_4 = 4,
    Type_5 = 5,
    Type_6 = 6,
    Type_7 = 7,
    Type_8 = 8,
    Giveable = Waste,
    Equipable = Equip,
    Usable = Type_3,
}

/// <summary>
/// 达摩克利斯之剑上的装备类型
/// </summary>
public enum EquipPos
{
    /// <summary>
    /// Set to -1 so that real slots start at 0.
    /// </summary>
    EquipPos_Null = -1,
    Item_BackSlot = 0,//背部,头装备
    Item_EyeSlot = 1,//眼睛,眼装备
    Item_HeadSlot = 2,//头部,头装备
    Item_LeftSlot = 3,//左边 身上装备
    Item_RightSlot = 4,//右边 身上装备
    Item_5 = 5,//1
    Item_6 = 6,//2
    Item_7 = 7,//3
    /// <summary>
    /// Holds 8, one past the last real slot, so it can serve as the count of slots; a new slot must
    /// go before it.
    /// </summary>
    EquipPosMax = 8,
    BackPack = Item_BackSlot,
    Other = Item_BackSlot,
    Eye = Item_EyeSlot,
    Head = Item_HeadSlot,
    LeftHand = Item_LeftSlot,
    Left = Item_LeftSlot,
    RightHand = Item_RightSlot,
    Right = Item_RightSlot,
}
/// <summary>
/// 友好类型
/// </summary>
[Serializable]
public enum FriendType
{
    /// <summary>
    /// The values 0 to 4 are explicit, so reordering these members keeps the stored numbers.
    /// </summary>
    Type_Good = 0,//关注
    Type_Fans = 1,//粉丝
    Type_Attack = 2,//可抢夺
    Type_Bad = 3,//恶魔列表
    Type_Like = 4,//推荐
    Friend = Type_Good,
    Fans = Type_Fans,
    Bad = Type_Bad,
    Like = Type_Like,
    Praise = Type_Like,
}
}
