/*
 * Tests show how filter groups become SQL where clauses, how a query request combines with a
 * service's fixed filter definition, how the PetaPoco menu source pages, and how tree views are
 * pre-order sorted. The SQL-building tests need no database; the rest use the fresh database and
 * the menu helpers of the base class. Constants become numbered @ placeholders in order of
 * appearance. Property operands are inlined as column names, and parameter operands take their
 * values by name from a dictionary or request arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Happy.Application.Query;
using Happy.Navigation.Query.Menus;
using Happy.Query;
using Happy.Query.CommonModel.TreeLike;
using Happy.Query.Filters;
using Xunit;

namespace Happy.Tests
{
    /// <summary>
    /// 过滤定义、查询请求、PetaPoco查询源和树排序的规则
    /// </summary>
    public class QueryTests : NavigationTest
    {
        /// <summary>
        /// Wraps each value as a constant operand, so each one becomes its own numbered argument.
        /// </summary>
        private static Filter Filter(Connector connector, string property, Operator @operator, params object[] values)
        {
            return new Filter(connector, property, @operator, values.Select(x => new Operand(OperandType.Constant, x)).ToArray());
        }

        [Fact]
        public void FilterDefinition_TurnsEachOperatorAndOperandIntoSql()
        {
            var group = new FilterGroup(Connector.Empty,
                Filter(Connector.Empty, "A", Operator.Equal, 1),
                Filter(Connector.And, "B", Operator.NotEqual, 2),
                Filter(Connector.And, "C", Operator.GreaterThan, 3),
                Filter(Connector.And, "D", Operator.LessThan, 4),
                Filter(Connector.And, "E", Operator.GreaterThanOrEquals, 5),
                Filter(Connector.And, "F", Operator.LessThanOrEquals, 6),
                Filter(Connector.And, "G", Operator.Contains, "x"),
                Filter(Connector.And, "H", Operator.NotContains, "y"),
                Filter(Connector.And, "I", Operator.Between, 7, 8),
                Filter(Connector.And, "J", Operator.NotBetween, 9, 10),
                new Filter(Connector.And, "K", Operator.Equal, new Operand(OperandType.Property, "L")),
                new Filter(Connector.And, "M", Operator.Equal, new Operand(OperandType.Parameter, "m")));

            // Parameter m takes 11 from the dictionary and becomes @12, after the twelve
            // constants.
            var where = new FilterDefinition(group).BuildWhereClause(new Dictionary<string, object> { { "m", 11 } });

            Assert.Equal("(A = @0 AND B <> @1 AND C > @2 AND D < @3 AND E >= @4 AND F <= @5 AND G LIKE @6 AND H NOT LIKE @7"
                + " AND I BETWEEN @8 AND @9 AND J NOT BETWEEN @10 AND @11 AND K = L AND M = @12)", where.Clause);
            // Contains and NotContains wrap the value in % for LIKE. Each Between uses two
            // placeholders.
            Assert.Equal(new object[] { 1, 2, 3, 4, 5, 6, "%x%", "%y%", 7, 8, 9, 10, 11 }, where.Arguments);
        }

        [Fact]
        public void FilterDefinition_JoinsByConnectorAndParenthesisesGroups()
        {
            // Each item's connector joins it to the item before. On a first item an And or Or is
            // dropped but Not is kept, so the group's Not prefixes the parentheses, while A's Or
            // disappears and E keeps NOT. AndNot and OrNot become 'AND NOT' and 'OR NOT'. A nested
            // group is parenthesised, and the empty nested group adds nothing.
            var group = new FilterGroup(Connector.Not,
                Filter(Connector.Or, "A", Operator.Equal, 1),
                Filter(Connector.Or, "B", Operator.Equal, 2),
                Filter(Connector.AndNot, "C", Operator.Equal, 3),
                Filter(Connector.OrNot, "D", Operator.Equal, 4),
                new FilterGroup(Connector.Or, Filter(Connector.Not, "E", Operator.Equal, 5), Filter(Connector.Empty, "F", Operator.Equal, 6)),
                new FilterGroup(Connector.And));

            Assert.Equal("NOT (A = @0 OR B = @1 AND NOT C = @2 OR NOT D = @3 OR (NOT E = @4 AND F = @5))",
                new FilterDefinition(group).BuildWhereClause().Clause);
            // An empty group yields an empty clause, not '()'.
            Assert.Equal("", new FilterDefinition(new FilterGroup(Connector.Empty)).BuildWhereClause().Clause);
        }

        /// <summary>
        /// A fixed filter that excludes one title and keeps one parent. Both values come from
        /// request arguments named title and parent.
        /// </summary>
        private sealed class TitleQueryService : QueryService<MenuView>
        {
            protected override FilterDefinition FilterDefinition
            {
                get
                {
                    return new FilterDefinition(new FilterGroup(Connector.Empty,
                        new Filter(Connector.Empty, "Title", Operator.NotEqual, new Operand(OperandType.Parameter, "title")),
                        new Filter(Connector.And, "ParentId", Operator.Equal, new Operand(OperandType.Parameter, "parent"))));
                }
            }
        }

        [Fact]
        public void QueryRequest_CombinesGroupFilterDefinitionArgumentsAndSorters()
        {
            var parent = Create("P", 0);
            foreach (var i in new[] { 1, 2, 3, 4 })
                Create("M" + i, i, parent);
            Create("M5", 5);
            // Worked example: M1 to M4 sit under P with orders 1 to 4, and M5 is a root. The fixed
            // filter keeps M1, M2 and M4. The order filter (above 1) leaves M2 and M4. Sorting by
            // title descending gives M4, M2.
            var request = new QueryRequest
            {
                Arguments = new[]
                {
                    new SearchArgument { Property = "title", Value = new DataValue { DataType = DataType.String, Value = "M3" } },
                    new SearchArgument { Property = "parent", Value = new DataValue { DataType = DataType.Guid, Value = parent.Id.ToString() } }
                },
                Group = new DynamicFilterGroup
                {
                    Filters = new[] { new DynamicFilter { Property = "[Order]", Operator = Operator.GreaterThan, Values = new[] { new DataValue { Value = new[] { "1" } } } } }
                },
                Sorters = new[] { new Sorter { Property = "Title", Direction = SorterDirection.DESC } }
            };

            var titles = InRequest(() => new TitleQueryService().Fetch(request)).Select(x => x.Title);

            Assert.Equal(new[] { "M4", "M2" }, titles);
        }

        [Fact]
        public void QueryArgument_CreateFromObject()
        {
            // Each property becomes an equality joined by AND in declaration order, with its value
            // as the argument.
            var query = QueryArgument.Create(new { Title = "T", Order = 2 });

            Assert.Equal("Title = @0 AND Order = @1", query.WhereClauses.Single().Clause);
            Assert.Equal(new object[] { "T", 2 }, query.WhereClauses.Single().Arguments);
        }

        [Fact]
        public void QuerySource_PagesSkipsAndFallsBackToDefaultOrder()
        {
            Create("B", 2);
            Create("A", 2);
            Create("C", 1);
            Create("D", 3);
            var source = new Navigation.Query.PetaPoco.Menus.MenuQuerySource();

            // C has order 1 and comes first. A and B share order 2, and A precedes B although B
            // was created first. D has order 3.
            Assert.Equal(new[] { "C", "A", "B", "D" }, source.All().Select(x => x.Title));
            // Page 2 at 3 per page over 4 items gives 2 pages, with only D on the second.
            var page = source.Page(QueryArgument.All, 2, 3);
            Assert.Equal(new[] { 2L, 2L, 4L, 3L }, new[] { page.CurrentPage, page.TotalPages, page.TotalItems, page.ItemsPerPage });
            Assert.Equal(new[] { "D" }, page.Items.Select(x => x.Title));
            // Skipping one and taking two from the same order yields A and B.
            Assert.Equal(new[] { "A", "B" }, source.SkipTake(QueryArgument.All, 1, 2).Select(x => x.Title));
            Assert.Equal(new[] { "A" }, source.Fetch(new { Title = "A" }).Select(x => x.Title));
        }

        [Fact]
        public void QuerySource_AppliesSeveralWhereClausesAtOnce()
        {
            var parent = Create("P", 1);
            Create("X", 1, parent);
            Create("Y", 2, parent);
            Create("X", 3);
            // Each where clause numbers its own placeholders from @0. Both clauses apply together:
            // title X keeps the child X and the root X, and order below 2 under P leaves only the
            // child, whose order is 1.
            var query = QueryArgument.Create("Title = @0", new object[] { "X" });
            query.WhereClauses.Add(WhereClause.Create("[Order] < @0 AND ParentId = @1", 2, parent.Id));

            Assert.Equal(1, new Navigation.Query.PetaPoco.Menus.MenuQuerySource().Page(query, 1, 10).Items.Single().Order);
        }

        [Fact]
        public void PreOrderSort_KeepsSiblingOrderAndTreatsOrphansAsRoots()
        {
            // Expected order: d's parent is not in the list, so d counts as a root, and it
            // precedes a because it comes first in the input. a's children keep input order, c
            // then b, and e follows its parent c.
            Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid(), d = Guid.NewGuid(), e = Guid.NewGuid();
            var views = new[]
            {
                new MenuView { Id = c, ParentId = a },
                new MenuView { Id = d, ParentId = Guid.NewGuid() },
                new MenuView { Id = b, ParentId = a },
                new MenuView { Id = e, ParentId = c },
                new MenuView { Id = a }
            };

            Assert.Equal(new[] { d, a, c, e, b }, views.PreOrderSort<MenuView, Guid>().Select(x => x.Id));
        }
    }
}
