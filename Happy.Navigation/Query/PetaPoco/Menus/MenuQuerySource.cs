/*
 * Supplies menu views for querying by configuring the PetaPoco-based query source with two fixed
 * names and a default sort order.
 */
using Happy.Navigation.Query.Menus;

namespace Happy.Navigation.Query.PetaPoco.Menus {
    public sealed class MenuQuerySource:Happy.Query.PetaPoco.QuerySource<MenuView>, IMenuQuerySource {
        public MenuQuerySource() : base("NavigationUnitOfWork", "Menus") {
           
        }

        protected override string[] DefaultOrderClauses {
            get {
                // Order is bracketed since it is a reserved SQL word; Title follows as the second
                // sort key.
                return new string[] { "([Order])", "Title" };
            }
        }
    }
}
