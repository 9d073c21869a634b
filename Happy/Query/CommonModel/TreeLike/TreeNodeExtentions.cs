/*
 * Query helpers for tree-shaped views. Children fetches one level below a parent through an
 * IQuerySource. PreOrderSort reorders an already fetched flat list into depth-first order, using
 * an in-memory lookup from parent id to children.
 */
using System.Collections.Generic;
using System.Linq;
using Happy.Dto.CommonModel.TreeLike;
using Happy.ExtentionMethods;

namespace Happy.Query.CommonModel.TreeLike
{
    /// <summary>
    /// 树节点查询的扩展方法
    /// </summary>
    public static class TreeNodeExtentions
    {
        /// <summary>
        /// 指定节点的直接子节点，id为null时取根节点；保留查询的其它条件
        /// </summary>
        public static IEnumerable<T> Children<T, TId>(this IQuerySource<T> that, QueryArgument query, TId? id)
            where T : ITreeNodeView<TId>
            where TId : struct
        {
            Check.MustNotNull(that, "that");
            Check.MustNotNull(query, "query");

            // Copies the query so the caller's QueryArgument is not changed: WhereClauses gets a
            // new list, while Columns and OrderClauses are the same references as in the caller's
            // query.
            var children = new QueryArgument
            {
                Columns = query.Columns,
                WhereClauses = new List<WhereClause>(query.WhereClauses),
                OrderClauses = query.OrderClauses
            };
            // The parent id goes in as argument @0 of its own WhereClause; a null id selects roots
            // with IS NULL, because = NULL never matches in SQL.
            children.WhereClauses.Add(id.HasValue
                ? WhereClause.Create("ParentId = @0", id.Value)
                : WhereClause.Create("ParentId IS NULL"));
            return that.Fetch(children);
        }

        /// <summary>
        /// 先序排列：每个父节点后紧跟其子树，兄弟节点保持原有顺序；父节点不在集合中的节点视为根
        /// </summary>
        public static IEnumerable<T> PreOrderSort<T, TId>(this IEnumerable<T> that)
            where T : ITreeNodeView<TId>
            where TId : struct
        {
            Check.MustNotNull(that, "that");

            // Materialized once so the input sequence is enumerated a single time.
            var nodes = that.ToList();
            // Only the ids in this list decide what counts as a root: a node whose parent is not
            // in the list starts its own subtree instead of being dropped.
            var ids = new HashSet<TId>(nodes.Select(x => x.Id));
            // ToLookup keeps input order inside each group, so siblings come out in their original
            // order.
            var children = nodes.Where(x => x.ParentId.HasValue && ids.Contains(x.ParentId.Value))
                .ToLookup(x => x.ParentId.Value);

            var result = new List<T>();
            // E.g. [B(parent A), C(parent B), A(no parent), D(parent X, absent)] has roots A and D
            // and gives A, B, C, D. Nodes whose parent chain loops back on itself have no root and
            // do not appear in the result.
            foreach (var root in nodes.Where(x => !x.ParentId.HasValue || !ids.Contains(x.ParentId.Value)))
            {
                AddSubtree(root, children, result);
            }
            return result;
        }

        /// <summary>
        /// Recursive depth-first walk; the recursion is as deep as the tree.
        /// </summary>
        private static void AddSubtree<T, TId>(T node, ILookup<TId, T> children, List<T> result)
            where T : ITreeNodeView<TId>
            where TId : struct
        {
            result.Add(node);
            // An ILookup gives an empty sequence for a missing key, so leaves need no special
            // case.
            foreach (var child in children[node.Id])
            {
                AddSubtree(child, children, result);
            }
        }
    }
}
