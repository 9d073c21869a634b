namespace Happy.Event.Offline
{
    /// <summary>
    /// 离线事件队列
    /// </summary>
    public interface IOfflineEventQueue
    {
        /// <summary>
        /// 发送离线事件
        /// </summary>
        void Send(OfflineEvent offlineEvent);

        /// <summary>
        /// 接收离线事件
        /// </summary>
        OfflineEvent Receive();
    }
}
