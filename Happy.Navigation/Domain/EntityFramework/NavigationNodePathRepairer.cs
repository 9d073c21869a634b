/*
 * Node path repairer for the navigation module: it adds no behavior to NodePathRepairer, only
 * fixing its unit of work to NavigationUnitOfWork and implementing INavigationNodePathRepairer.
 */
using Happy.Domain.EntityFramework.CommonModel.TreeLike;
using Happy.Navigation.Domain.Services;

namespace Happy.Navigation.Domain.EntityFramework
{
    /// <summary>
    /// 导航模块的节点导航路径修复器
    /// </summary>
    public sealed class NavigationNodePathRepairer : NodePathRepairer<NavigationUnitOfWork>, INavigationNodePathRepairer
    {
        public NavigationNodePathRepairer(NavigationUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }
    }
}
