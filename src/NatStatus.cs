namespace SocketClient
{
    /// <summary>
    /// 隧道状态
    /// </summary>
    public class NatStatus
    {
    }
}
