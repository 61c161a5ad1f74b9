namespace Common
{
    /// <summary>
    /// String helpers for values read out of packet data dictionaries.
    /// </summary>
    public static class StringExt
    {
        public static int ToInt(this string str)
        {
            return int.Parse(str);
        }
    }
}
