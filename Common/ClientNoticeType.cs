namespace Common
{
    /// <summary>
    /// Client notice events; the name is sent as the "Event" of a PK_FPS_Global_CMD.
    /// </summary>
    public enum ClientNoticeType
    {
        ServerTalk = 0,
        CityMessage = 1,
    }
}
