namespace Common
{
    /// <summary>
    /// Callback of HttpBehaviour.Get/Post: the answer text, or the error text on failure.
    /// </summary>
    public delegate void HttpRecvFunc(string text);
}
