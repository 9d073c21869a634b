/*
 * Exposes a LINQ IQueryable over T for composing queries.
 */
using System.Linq;

namespace Happy.Domain
{
    public interface ISupportQueryable<T>
    {
        IQueryable<T> Queryable();
    }
}
