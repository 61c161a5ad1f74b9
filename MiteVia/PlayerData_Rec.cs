using Common;

namespace MiteVia
{
    /// <summary>
    /// A PlayerData_Send as another client reads it back from the "PlayerInfo" data.
    /// </summary>
    public class PlayerData_Rec : PlayerData_Send
    {
    }
}
