using System;

namespace Happy.Unity
{
    /// <summary>
    /// 每个HTTP请求一个实例的生命周期管理器
    /// </summary>
    public sealed partial class PerRequestLifetimeManager
    {
        /// <summary>
        /// 实例在HttpContext.Items中的键
        /// </summary>
        private readonly Guid _key;
    }
}
