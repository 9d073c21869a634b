/*
 * Checks that the offline event queue hands events back in the order they were sent. A new queue
 * name on every run keeps messages left from earlier runs out of the result.
 */
using System;
using Happy.Event.MSMQ;
using Happy.Event.Offline;
using Xunit;

namespace Happy.Tests
{
    /// <summary>
    /// MSMQOfflineEventQueue，经 Mono 的 System.Messaging 到本机的 RabbitMQ（tests/run 启动它）
    /// </summary>
    public class OfflineEventQueueTests
    {
        [Fact]
        public void SendsEventsAndReceivesThemInOrder()
        {
            IOfflineEventQueue queue = new MSMQOfflineEventQueue("happy-tests-" + Guid.NewGuid());
            var first = new OfflineEvent();
            var second = new OfflineEvent();

            queue.Send(first);
            queue.Send(second);

            Assert.Equal(first.Id, queue.Receive().Id);
            Assert.Equal(second.Id, queue.Receive().Id);
        }
    }
}
