using System;

namespace Common
{
    /// <summary>
    /// Marker base of the serialisable data and definition classes.
    /// </summary>
    [Serializable]
    public class IData
    {
    }
}
