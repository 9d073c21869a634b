/*
 * A role object bound to one aggregate root, its actor, through SetActor.
 */
namespace Happy.Domain
{
    public interface IRole<TAggregate, TId> where TAggregate : IAggregateRoot<TId>
    {
        void SetActor(TAggregate actor);
    }
}
