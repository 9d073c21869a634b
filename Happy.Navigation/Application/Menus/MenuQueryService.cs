/*
 * Serves queries for menu views by reusing the inherited tree node query service, and changes only
 * its filter definition, which it leaves empty.
 */
using Happy.Application.Query.CommonModel.TreeLike;
using Happy.Navigation.Query.Menus;
using Happy.Query.Filters;

namespace Happy.Navigation.Application.Menus
{
    /// <summary>
    /// 菜单查询服务
    /// </summary>
    public sealed class MenuQueryService:TreeNodeQueryService<MenuView>
    {
        protected override FilterDefinition FilterDefinition { get { return null; } }

    }
}
