/*
 * Adds an optimistic concurrency key to entities that act as aggregate roots, along with the check
 * that compares it.
 */
using System.Linq;
using Happy.ExtentionMethods;

namespace Happy.Domain
{
    public abstract class AggregateRoot<TId> : Entity<TId>, IAggregateRoot<TId>
    {
        protected AggregateRoot()
        {
        }

        protected AggregateRoot(TId id)
            : base(id)
        {
        }

        public byte[] OptimisticKey { get; protected set; }

        public void CheckConcurrent(byte[] optimisticKey)
        {
            Check.MustNotEmpty(optimisticKey, "optimisticKey");
            // The comparison is byte by byte. An aggregate with no stored key rejects every
            // incoming key, and the incoming key is first passed through Check.MustNotEmpty.
            if (this.OptimisticKey == null || !optimisticKey.SequenceEqual(this.OptimisticKey))
                throw new OptimisticConcurrencyException();
        }
    }
}
