namespace Common
{
    /// <summary>
    /// Room / game mode type; sent as one byte. World and Personal also name the chat channels
    /// by ToString, so every member has its own number.
    /// </summary>
    public enum RoomType
    {
        Type_Null = 0,
        City = 1,
        World = 2,
        Personal = 3,
        PERSONAL = 4,
        TEAM = 5,
        MUTITEAM = 6,
        Brig = 7,
        RoomType_Friend = 8,
        ROOM_TYPE_FREE1V1 = 9,
        竞技练习场 = 10,
        竞技擂台场 = 11,
        竞技决斗场 = 12,
    }
}
