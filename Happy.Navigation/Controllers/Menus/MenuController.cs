using Happy.Navigation.Query.Menus;
using Happy.Web.Mvc.ExtJs.CommonModel.TreeLike;

namespace Happy.Navigation.Controllers.Menus
{
    /// <summary>
    /// 菜单
    /// </summary>
    public sealed class MenuController : TreeNodeController<MenuView>
    {
    }
}
