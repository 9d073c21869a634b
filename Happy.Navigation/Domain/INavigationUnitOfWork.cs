using Happy.Domain;

namespace Happy.Navigation.Domain
{
    /// <summary>
    /// 导航模块的工作单元
    /// </summary>
    public interface INavigationUnitOfWork : IUnitOfWork
    {
    }
}
