using System;

namespace Happy.Event.Offline
{
    /// <summary>
    /// 离线事件（消息体）
    /// </summary>
    public class OfflineEvent
    {
        public OfflineEvent()
        {
            // Each new event gets a fresh id; XML deserialization then overwrites it through the
            // public setter.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// 事件标识
        /// </summary>
        public Guid Id { get; set; }
    }
}
