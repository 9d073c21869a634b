using Happy.AutoMapper;
using Happy.Navigation.Domain.Menus;
using Happy.Navigation.Query.Menus;

namespace Happy.Navigation.Application.Menus.Mappers
{
    /// <summary>
    /// 菜单视图映射到菜单
    /// </summary>
    public sealed class MenuViewProfie:Profile<MenuView,Menu>
    {

    }
}
