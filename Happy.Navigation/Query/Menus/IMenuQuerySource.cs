using Happy.Query;

namespace Happy.Navigation.Query.Menus
{
    /// <summary>
    /// 菜单查询源
    /// </summary>
    public interface IMenuQuerySource : IQuerySource<MenuView>
    {
    }
}
