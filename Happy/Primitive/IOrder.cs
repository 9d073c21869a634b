/*
 * Settable integer order for items that can be sorted.
 */
namespace Happy.Primitive
{
    public interface IOrder
    {
        int Order { get; set; }
    }
}
