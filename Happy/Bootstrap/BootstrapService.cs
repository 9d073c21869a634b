/*
 * Collects bootstrap plugins and runs them on assemblies. AddPlugin and UseServiceLocator return
 * the service itself so calls can be chained; Start then runs every registered plugin on every
 * given assembly, finishing one plugin on all assemblies before the next plugin begins.
 */
using System.Collections.Generic;
using System.Reflection;
using CommonServiceLocator;
using Happy.ExtentionMethods;

namespace Happy.Bootstrap
{
    /// <summary>
    /// 启动服务：在每个指定的程序集上启动每个插件
    /// </summary>
    public sealed class BootstrapService : IBootstrapService
    {
        /// <summary>
        /// Kept in the order of AddPlugin calls; duplicates are not filtered, so a plugin added
        /// twice starts twice.
        /// </summary>
        private readonly List<IBootstrapPlugin> _plugins = new List<IBootstrapPlugin>();

        public IBootstrapService AddPlugin(IBootstrapPlugin plugin)
        {
            Check.MustNotNull(plugin, "plugin");
            _plugins.Add(plugin);
            return this;
        }

        public IBootstrapService UseServiceLocator(IServiceLocator serviceLocator)
        {
            Check.MustNotNull(serviceLocator, "serviceLocator");
            // The lambda captures this one instance, so ServiceLocator.Current returns the same
            // locator from then on, for the whole process.
            ServiceLocator.SetLocatorProvider(() => serviceLocator);
            return this;
        }

        /// <summary>
        /// 在指定的程序集上启动所有插件
        /// </summary>
        public void Start(params Assembly[] assemblies)
        {
            Check.MustNotNull(assemblies, "assemblies");
            // Plugins form the outer loop: with plugins A, B and assemblies X, Y the calls are
            // A-X, A-Y, B-X, B-Y. An empty assembly array starts nothing and raises no error.
            foreach (var plugin in _plugins)
            {
                foreach (var assembly in assemblies)
                {
                    plugin.Start(this, assembly);
                }
            }
        }
    }
}
