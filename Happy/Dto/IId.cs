/*
 * Settable identifier for data transfer objects, typed by TId.
 */
namespace Happy.Dto
{
    public interface IId<TId>
    {
        TId Id { get; set; }
    }
}
