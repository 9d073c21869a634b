/*
 * Carries the optimistic-concurrency key as a byte array on a DTO.
 */
namespace Happy.Dto
{
    public interface IOptimisticKey
    {
        byte[] OptimisticKey { get; set; }
    }
}
