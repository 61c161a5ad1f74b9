namespace Common
{
    /// <summary>
    /// A sink for log lines; the client's Logger prints them to the console.
    /// </summary>
    public abstract class LoggerListener
    {
        public abstract void Print(string msg);
    }
}
