/*
 * Sort order a query request can name: ascending or descending.
 */
namespace Happy.Application.Query
{
    public enum SorterDirection
    {
        ASC,
        DESC
    }
}
