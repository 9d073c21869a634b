/*
 * Wires a Unity container into the bootstrap service as its service locator and hands that same
 * container to the convention-based registration plugin. The container passed to
 * IntegrateWithUnity is kept in a static field, so UseRegisterServiceByConventionPlug must be
 * called after IntegrateWithUnity, or the plugin is given a null container.
 */
using Happy.ExtentionMethods;
using CommonServiceLocator;
using Microsoft.Practices.Unity;

namespace Happy.Bootstrap.Unity
{
    /// <summary>
    /// IBootstrapService扩展方法
    /// </summary>
    public static class IBootstrapServiceExtentions
    {
        #region 定义字段

        /// <summary>
        /// Shared by every call in the process; each IntegrateWithUnity call replaces it, so a
        /// plugin built later uses the most recently integrated container.
        /// </summary>
        private static IUnityContainer _CurrentUnityContainer;

        #endregion

        #region 使用Unity作为IoC框架

        /// <summary>
        /// 集成Unity
        /// </summary>
        /// <param name="that">IBootstrapService</param>
        public static IBootstrapService IntegrateWithUnity(this IBootstrapService that)
        {
            Check.MustNotNull(that, "that");
            // Without a supplied container, a new empty one is created.
            return IntegrateWithUnity(that, new UnityContainer());
        }

        public static IBootstrapService IntegrateWithUnity(this IBootstrapService that, IUnityContainer unityContainer)
        {
            Check.MustNotNull(that, "that");
            Check.MustNotNull(unityContainer, "unityContainer");
            // Stored before the locator is set so that plugins created afterwards register into
            // the same container the locator resolves from.
            _CurrentUnityContainer = unityContainer;
            return that.UseServiceLocator(new UnityServiceLocator(unityContainer));
        }

        #endregion

        #region 扩展方法

        /// <summary>
        /// 使用Happy.Unity.RegisterServiceByConvention制定规则注册服务
        /// </summary>
        /// <param name="that">IBootstrapService</param>
        public static RegisterServiceByConventionPlugin UseRegisterServiceByConventionPlug(this IBootstrapService that)
        {
            Check.MustNotNull(that, "that");
            var result = new RegisterServiceByConventionPlugin(_CurrentUnityContainer);
            that.AddPlugin(result);
            return result;
        }

        #endregion
    }
}
