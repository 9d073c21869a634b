/*
 * Minimal entity contract: a read-only identifier of the chosen type.
 */
namespace Happy.Domain
{
    public interface IEntity<TId>
    {
        TId Id { get; }
    }
}
