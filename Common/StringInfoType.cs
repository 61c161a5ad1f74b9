namespace Common
{
    /// <summary>
    /// UI language; the value is the column of StringInfoParser and the index of UI_Login.AtlasList.
    /// </summary>
    public enum StringInfoType
    {
        Chinese = 0,
        Japanese = 1,
    }
}
