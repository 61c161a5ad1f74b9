namespace Common
{
    /// <summary>
    /// New-player tutorial steps (PlayerData.NewPlayerTeachID). Steps up to 安家 belong to the
    /// first PVE battle (CheckTeach 1, 3, 7); the City steps follow.
    /// </summary>
    public enum EM_NewPlayerTeach
    {
        安家 = 7,
    }
}
