using CommonServiceLocator;

namespace Happy.Bootstrap
{
    /// <summary>
    /// 启动服务
    /// </summary>
    public interface IBootstrapService
    {
        /// <summary>
        /// 增加启动插件
        /// </summary>
        IBootstrapService AddPlugin(IBootstrapPlugin plugin);

        /// <summary>
        /// 使用指定的ServiceLocator作为当前的ServiceLocator
        /// </summary>
        IBootstrapService UseServiceLocator(IServiceLocator serviceLocator);
    }
}
