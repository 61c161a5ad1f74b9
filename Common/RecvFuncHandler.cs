namespace Common
{
    /// <summary>
    /// A handler of a received packet, registered in PackTool.recvFunc.
    /// </summary>
    public delegate void RecvFuncHandler(IPacket packet);
}
