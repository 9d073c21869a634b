/*
 * Names one property and the typed value that a filter definition expects for it.
 */
namespace Happy.Application.Query
{
    public sealed class SearchArgument
    {
        public string Property { get; set; }

        public DataValue Value { get; set; }
    }
}
