/*
 * Repository for Menu bound to the navigation unit of work; all behavior comes from the generic
 * Repository base, and the constructor only passes the unit of work on.
 */
using Happy.Domain.EntityFramework;
using Happy.Navigation.Domain.Menus;

namespace Happy.Navigation.Domain.EntityFramework.Menus
{
    /// <summary>
    /// 菜单仓储
    /// </summary>
    public sealed class MenuRepository : Repository<NavigationUnitOfWork, Menu>
    {
        public MenuRepository(NavigationUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }
    }
}
