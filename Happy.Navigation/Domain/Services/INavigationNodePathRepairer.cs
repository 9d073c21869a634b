using Happy.Domain.CommonModel.TreeLike;

namespace Happy.Navigation.Domain.Services
{
    /// <summary>
    /// 导航模块的节点导航路径修复器
    /// </summary>
    public interface INavigationNodePathRepairer : INodePathRepairer
    {
    }
}
