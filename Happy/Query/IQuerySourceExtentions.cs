/*
 * Shorthand reads over any IQuerySource: All fetches with the shared match-everything argument,
 * and Fetch builds an equality argument from an object's properties.
 */
using Happy.ExtentionMethods;
using System.Collections.Generic;
using System.Linq;

namespace Happy.Query
{
    public static class IQuerySourceExtentions
    {
        #region All

        public static IEnumerable<T> All<T>(this IQuerySource<T> that)
        {
            return that.Fetch(QueryArgument.All);
        }

        #endregion


        #region Fetch

        public static IEnumerable<T> Fetch<T>(this IQuerySource<T> that, object condition)
        {
            Check.MustNotNull(condition, "condition");

            // Each public property becomes one AND-joined equality clause, as built by
            // QueryArgument.Create(object).
            var args = QueryArgument.Create(condition);
            return that.Fetch(args);
        }
        #endregion
    }
}
