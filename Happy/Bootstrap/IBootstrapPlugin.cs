using System.Reflection;

namespace Happy.Bootstrap
{
    /// <summary>
    /// 启动插件
    /// </summary>
    public interface IBootstrapPlugin
    {
        /// <summary>
        /// 在指定程序集上启动
        /// </summary>
        void Start(IBootstrapService bootstrapService, Assembly assembly);
    }
}
