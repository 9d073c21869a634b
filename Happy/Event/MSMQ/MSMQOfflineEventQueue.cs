/*
 * Keeps offline events in a private message queue on the local machine, creating it as a
 * transactional queue if it doesn't exist. The constructor opens the queue once. Send writes each
 * event as XML inside a transaction, and Receive reads the next message back with the same
 * formatter.
 */
using System.Messaging;
using Happy.Event.Offline;
using Happy.ExtentionMethods;

namespace Happy.Event.MSMQ
{
    /// <summary>
    /// Represents an MSMQ-backed offline event queue.
    /// </summary>
    public sealed class MSMQOfflineEventQueue : IOfflineEventQueue
    {
        private readonly MessageQueue _queue;

        /// <summary>
        /// Initializes a new instance of the <see cref="MSMQOfflineEventQueue"/> class.
        /// </summary>
        /// <param name="queueName">
        /// The name of the queue.
        /// </param>
        public MSMQOfflineEventQueue(string queueName)
        {
            Check.MustNotNullAndNotWhiteSpace(queueName, queueName);
            _queue = GetQueue(queueName);
        }

        public void Send(OfflineEvent offlineEvent)
        {
            using (var transaction = new MessageQueueTransaction())
            {
                transaction.Begin();
                // The message is readable by receivers only after Commit.
                var message = new Message(offlineEvent, GetXmlMessageFormatter());
                _queue.Send(message, transaction);
                transaction.Commit();
            }
        }
        public OfflineEvent Receive()
        {
            using (var transaction = new MessageQueueTransaction())
            {
               // Receive without a timeout blocks until a message arrives.
               var message = _queue.Receive();
                // The formatter must be set before Body is read, because Body is deserialized when
                // it is accessed; the as cast yields null for any other type.
                message.Formatter = GetXmlMessageFormatter();
                return message.Body as OfflineEvent;
            }
        }

       
        private static MessageQueue GetQueue(string queueName)
        {
            // For example, "orders" becomes .\private$\orders.
            var qn = $@".\private$\{queueName}";
            if (MessageQueue.Exists(qn))
            {
                return new MessageQueue(qn);
            }
            // Passing true creates the queue as transactional, to match the transactional Send.
            return MessageQueue.Create(qn, true);
        }

        private static XmlMessageFormatter GetXmlMessageFormatter()
            => new XmlMessageFormatter(new[] { typeof(OfflineEvent) });
    }
}
