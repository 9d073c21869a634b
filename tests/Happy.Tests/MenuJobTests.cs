/*
 * Tests drive the menu controller end to end through the base class, with each call run in its own
 * request thread against a fresh database. Menus are created, updated, moved, deleted and queried,
 * and each JSON items field is read back into MenuView objects. Several tests check the path rule:
 * a NodePath is the parent's path plus '/' plus the menu's own id, and moves and deletes reach all
 * descendants. Each update carries the OptimisticKey last read, and a key the store has already
 * replaced is refused.
 */
using System;
using System.Linq;
using Happy.Application.Query;
using Happy.Domain;
using Happy.Navigation.Query.Menus;
using Happy.Query.Filters;
using Xunit;

namespace Happy.Tests
{
    /// <summary>
    /// 菜单的各项工作，经 MenuController 和启动时的同一套装配
    /// </summary>
    public class MenuJobTests : NavigationTest
    {
        /// <summary>
        /// Reads the items array of an action's JSON as views, for list actions such as Fetch and
        /// Children.
        /// </summary>
        private static MenuView[] Items(Func<Navigation.Controllers.Menus.MenuController, System.Web.Mvc.ActionResult> action)
        {
            return Menu(action)["items"].ToObject<MenuView[]>();
        }

        /// <summary>
        /// Reloads one menu in a separate request, so assertions see stored state and not a view
        /// returned by an earlier call.
        /// </summary>
        private static MenuView Load(Guid id)
        {
            return Menu(x => x.Load(id))["items"].ToObject<MenuView>();
        }

        [Fact]
        public void Create_StoresRootAndChild()
        {
            var root = Create("Root", 1);
            var child = Create("Child", 2, root);

            // Example: a root with id R has path '/R', and its child C has path '/R/C'.
            Assert.Equal("/" + root.Id, root.NodePath);
            Assert.Equal(root.Id, child.ParentId);
            Assert.Equal(root.NodePath + "/" + child.Id, child.NodePath);
            Assert.Equal("Child", child.Title);
            Assert.Equal(2, child.Order);
            Assert.NotEmpty(child.OptimisticKey);
        }

        [Fact]
        public void Update_StoresTitleAndOrder_AndOnlyWhatHasAPublicSetter()
        {
            var root = Create("Root", 1);
            var menu = Create("Old", 1, root);

            // NodePath is sent but must be ignored. Only the title and order are stored.
            var json = Menu(x => x.Update(new MenuView
            {
                Id = menu.Id, ParentId = root.Id, OptimisticKey = menu.OptimisticKey,
                Title = "New", Order = 7, NodePath = "/ignored"
            }));

            var stored = json["items"].ToObject<MenuView>();
            Assert.True((bool)json["success"]);
            Assert.Equal("New", stored.Title);
            Assert.Equal(7, stored.Order);
            Assert.Equal(menu.NodePath, stored.NodePath);
            // Each successful update issues a new optimistic key.
            Assert.NotEqual(menu.OptimisticKey, stored.OptimisticKey);
        }

        [Fact]
        public void Update_MovesMenuAndItsDescendants()
        {
            var a = Create("A", 1);
            var b = Create("B", 1, a);
            var c = Create("C", 1, b);
            var d = Create("D", 2);

            // Moving B under D rewrites the path of B and of its descendant C, while the former
            // parent A keeps its own path.
            Menu(x => x.Update(new MenuView { Id = b.Id, ParentId = d.Id, OptimisticKey = b.OptimisticKey, Title = "B" }));
            Assert.Equal(d.NodePath + "/" + b.Id, Load(b.Id).NodePath);
            Assert.Equal(d.NodePath + "/" + b.Id + "/" + c.Id, Load(c.Id).NodePath);
            Assert.Equal(a.NodePath, Load(a.Id).NodePath);

            // Moving D under its own descendant C, or under itself, would form a cycle. Both are
            // refused with DomainException and leave D's path unchanged.
            Assert.Throws<DomainException>(() => Menu(x => x.Update(new MenuView { Id = d.Id, ParentId = c.Id, OptimisticKey = d.OptimisticKey, Title = "D" })));
            Assert.Throws<DomainException>(() => Menu(x => x.Update(new MenuView { Id = d.Id, ParentId = d.Id, OptimisticKey = d.OptimisticKey, Title = "D" })));
            Assert.Equal(d.NodePath, Load(d.Id).NodePath);

            // The earlier move changed B's key, so the current key has to be loaded before the
            // next update.
            var moved = Load(b.Id);
            // A null parent makes B a root, so C's path becomes '/B/C' with ids in place of the
            // letters.
            Menu(x => x.Update(new MenuView { Id = b.Id, ParentId = null, OptimisticKey = moved.OptimisticKey, Title = "B" }));
            Assert.Null(Load(b.Id).ParentId);
            Assert.Equal("/" + b.Id + "/" + c.Id, Load(c.Id).NodePath);
        }

        [Fact]
        public void Update_WithStaleKey_IsRefused()
        {
            var menu = Create("Menu", 1);
            // The first update consumes the key, so sending the same key again counts as stale.
            Menu(x => x.Update(new MenuView { Id = menu.Id, OptimisticKey = menu.OptimisticKey, Title = "Once" }));

            Assert.Throws<OptimisticConcurrencyException>(() =>
                Menu(x => x.Update(new MenuView { Id = menu.Id, OptimisticKey = menu.OptimisticKey, Title = "Twice" })));
            // The refused update leaves the first title stored.
            Assert.Equal("Once", Load(menu.Id).Title);
        }

        [Fact]
        public void Delete_RemovesMenuAndItsDescendants()
        {
            var a = Create("A", 1);
            var b = Create("B", 1, a);
            Create("C", 1, b);
            var d = Create("D", 2);

            // Deleting B also removes its child C, so only the roots A and D remain, in order.
            Assert.True((bool)Menu(x => x.Delete(b))["success"]);

            Assert.Equal(new[] { a.Id, d.Id }, Items(x => x.Fetch(new QueryRequest())).Select(x => x.Id));
        }

        [Fact]
        public void Page_FiltersSortsAndPages()
        {
            foreach (var title in new[] { "Apple", "Banana", "Cherry", "Date" })
                Create(title, 1);
            // Matching must ignore case for the total to be 3: Apple, Banana and Date match 'a',
            // and Cherry does not. Sorted descending this gives Date, Banana, Apple, and page 2 at
            // one item per page is Banana.
            var request = new QueryRequest
            {
                Page = 2,
                ItemsPerPage = 1,
                Sorters = new[] { new Sorter { Property = "Title", Direction = SorterDirection.DESC } },
                Group = new DynamicFilterGroup
                {
                    Filters = new[] { new DynamicFilter { Property = "Title", Operator = Operator.Contains, Values = new[] { new DataValue { Value = "a" } } } }
                }
            };

            var json = Menu(x => x.Page(request));

            Assert.Equal(3, (long)json["total"]);
            Assert.Equal("Banana", json["items"].Single()["Title"]);
        }

        [Fact]
        public void Fetch_ReturnsMenusInPreOrder()
        {
            // Expected pre-order: roots by Order (B at 1 before A at 2), each followed by its
            // subtree. Under A, A1 and its child A11 come before A2.
            var b = Create("B", 1);
            var a = Create("A", 2);
            var a1 = Create("A1", 1, a);
            var b1 = Create("B1", 1, b);
            var a2 = Create("A2", 2, a);
            var a11 = Create("A11", 1, a1);

            Assert.Equal(new[] { b.Id, b1.Id, a.Id, a1.Id, a11.Id, a2.Id }, Items(x => x.Fetch(new QueryRequest())).Select(x => x.Id));
        }

        [Fact]
        public void Load_ReturnsTheMenu()
        {
            var menu = Create("Menu", 3);

            var loaded = Load(menu.Id);

            Assert.Equal("Menu", loaded.Title);
            // Nothing changed since creation, so the loaded key equals the created one.
            Assert.Equal(menu.OptimisticKey, loaded.OptimisticKey);
        }

        [Fact]
        public void Children_OfAMenu_OrTheRoots()
        {
            var a = Create("A", 1);
            var a1 = Create("A1", 1, a);
            Create("A11", 1, a1);
            var b = Create("B", 2);

            // Children returns only direct children, so grandchild A11 is absent. A null id
            // returns the roots.
            Assert.Equal(new[] { a1.Id }, Items(x => x.Children(new QueryRequest(), a.Id)).Select(x => x.Id));
            Assert.Equal(new[] { a.Id, b.Id }, Items(x => x.Children(new QueryRequest(), null)).Select(x => x.Id));
        }
    }
}
