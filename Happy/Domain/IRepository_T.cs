/*
 * Persistence contract for one aggregate-root type keyed by TId, covering save, update, delete,
 * merge, attach and detach, load and refresh, and exposing the unit of work it belongs to.
 */
using Happy.Primitive;

namespace Happy.Domain
{
    public interface IRepository<TAggregateRoot, TId> : IRepository where TAggregateRoot : IAggregateRoot<TId>
    {
        bool Contains(TAggregateRoot item);
        void Save(TAggregateRoot item);
        void Update(TAggregateRoot item);
        void Delete(TAggregateRoot item);
        void Merge(TAggregateRoot item);
        void Detach(TAggregateRoot item);
        void Attach(TAggregateRoot item);
        TAggregateRoot Load(TId id);
        void Refresh(TAggregateRoot item);
        IUnitOfWork UnitOfWork { get; }
    }
}
