/*
 * Each member's value is a PacketType value cast to short, so a short read off the wire can be
 * compared with these members directly. A PacketType value outside the short range fails at
 * compile time, since constant casts are checked. Member names here may differ from the PacketType
 * names; only the numbers have to agree.
 */
namespace Common
{
    /// <summary>
    /// Numbers of the server's answers that the client handles (Game_RecvState.RegRecvFuncs); each
    /// equals the PacketType number of the packet class it stands for (ErrorID_CMD is PK_Error_CMD,
    /// PhotoAdd_MiteVia_CMD is PK_Photo_Add_MiteVia_CMD, ...).
    /// </summary>
    public enum EServerOrder : short
    {
        /// <summary>
        /// A new answer the client handles needs a member here whose value is its cast PacketType.
        /// </summary>
        Reg_MiteVia_ACK = (short)PacketType.PT_Reg_MiteVia_ACK,
        Login_MiteVia_ACK = (short)PacketType.PT_Login_MiteVia_ACK,
        SignWrite_MiteVia_CMD = (short)PacketType.PT_SignWrite_MiteVia_CMD,
        Buy_MiteVia_ACK = (short)PacketType.PT_Buy_MiteVia_ACK,
        ItemGive_MiteVia_CMD = (short)PacketType.PT_ItemGive_MiteVia_CMD,
        ItemLose_MiteVia_CMD = (short)PacketType.PT_ItemLose_MiteVia_CMD,
        MoneyChange_MiteVia_CMD = (short)PacketType.PT_MoneyChange_MiteVia_CMD,
        /// <summary>
        /// Two distinct error answers: Error_MiteVia_CMD and ErrorID_CMD map to different packet
        /// types.
        /// </summary>
        Error_MiteVia_CMD = (short)PacketType.PT_Error_MiteVia_CMD,
        ErrorID_CMD = (short)PacketType.PT_Error_CMD,
        GivePlayer_MiteVia_CMD = (short)PacketType.PT_GivePlayer_MiteVia_CMD,
        EditMachine_MiteVia_CMD = (short)PacketType.PT_EditMachine_MiteVia_CMD,
        EditQuickSkill_MiteVia_CMD = (short)PacketType.PT_EditQuickSkill_MiteVia_CMD,
        MachineLevelUp_MiteVia_CMD = (short)PacketType.PT_MachineLevelUp_MiteVia_CMD,
        Friend_Select_MiteVia_CMD = (short)PacketType.PT_Friend_Select_MiteVia_CMD,
        GetOtherPlayerInfo_MiteVia_CMD = (short)PacketType.PT_GetOtherPlayerInfo_MiteVia_CMD,
        BattleFinish_MiteVia_CMD = (short)PacketType.PT_BattleFinish_MiteVia_CMD,
        Global_CMD = (short)PacketType.PT_Global_CMD,
        Ranking_Select_MiteVia_CMD = (short)PacketType.PT_Ranking_Select_MiteVia_CMD,
        Friend_SelectCenter_MiteVia_CMD = (short)PacketType.PT_Friend_SelectCenter_MiteVia_CMD,
        Set_SignName_MiteVia_CMD = (short)PacketType.PT_Set_SignName_MiteVia_CMD,
        Set_TalkStr_MiteVia_CMD = (short)PacketType.PT_Set_TalkStr_MiteVia_CMD,
        Set_HeadPhoto_MiteVia_CMD = (short)PacketType.PT_Set_HeadPhoto_MiteVia_CMD,
        PhotoAdd_MiteVia_CMD = (short)PacketType.PT_Photo_Add_MiteVia_CMD,
        PhotoRemove_MiteVia_CMD = (short)PacketType.PT_Photo_Remove_MiteVia_CMD,
        MessageAdd_MiteVia_CMD = (short)PacketType.PT_Message_Add_MiteVia_CMD,
        MessageRemove_MiteVia_CMD = (short)PacketType.PT_Message_Remove_MiteVia_CMD,
        MessageLike_MiteVia_CMD = (short)PacketType.PT_Message_Like_MiteVia_CMD,
        MessageAddSub_MiteVia_CMD = (short)PacketType.PT_Message_AddSub_MiteVia_CMD,
        GetOtherLastBattleSaveData_MiteVia_CMD = (short)PacketType.PT_GetOtherLastBattleSaveData_MiteVia_CMD,
        Friend_Del_MiteVia_CMD = (short)PacketType.PT_Friend_Del_MiteVia_CMD,
        GetOtherOnLineState_MiteVia_CMD = (short)PacketType.PT_GetOtherOnLineState_MiteVia_CMD,
    }
}
