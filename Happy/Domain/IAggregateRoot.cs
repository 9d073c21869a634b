/*
 * An entity that also takes an optimistic key to check concurrency against.
 */
namespace Happy.Domain
{
    public interface IAggregateRoot<TId> : IEntity<TId>
    {
        void CheckConcurrent(byte[] optimisticKey);
    }
}
