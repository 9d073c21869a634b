/*
 * Registers one concrete type as the implementation of every interface it implements, with an
 * optional registration name.
 */
using System;
using Happy.ExtentionMethods;
using Microsoft.Practices.Unity;

namespace Happy.Bootstrap.Unity
{
    /// <summary>
    /// IUnityContainer扩展
    /// </summary>
    public static class IUnityContainerExtentions
    {
        #region 注册方法

        /// <summary>
        /// 在对象容器中注册类型
        /// </summary>
        /// <param name="that">IUnityContainer</param>
        /// <param name="serviceType">类型</param>
        /// <param name="lifecyleFunc">生命周期Func方法</param>
        public static IUnityContainer RegisterTypeForAllInterface(this IUnityContainer that, Type serviceType,
            Func<LifetimeManager> lifecyleFunc)
        {
            Check.MustNotNull(that, "that");
            Check.MustNotNull(serviceType, "serviceType");
            Check.MustNotNull(lifecyleFunc, "lifecyleFunc");

            // GetInterfaces includes inherited interfaces: for class Foo : IFoo where IFoo : IBar,
            // Foo is mapped from both IFoo and IBar; a type with no interfaces gets no
            // registration at all.
            var interfaces = serviceType.GetInterfaces();
            foreach (var inter in interfaces)
            {
                // The factory is invoked once per interface so each mapping receives its own
                // lifetime manager instance; an unnamed mapping replaces any earlier default
                // mapping for that interface.
                that.RegisterType(inter, serviceType, lifecyleFunc());
            }

            return that;
        }

        /// <summary>
        /// 在对象容器中注册类型
        /// </summary>
        /// <param name="that">IUnityContainer</param>
        /// <param name="name">注册名称</param>
        /// <param name="serviceType">类型</param>
        /// <param name="lifecyleFunc">生命周期Func方法</param>
        public static IUnityContainer RegisterTypeForAllInterface(this IUnityContainer that, string name,
            Type serviceType, Func<LifetimeManager> lifecyleFunc)
        {
            Check.MustNotNull(that, "that");
            Check.MustNotNull(name, "name");
            Check.MustNotNull(serviceType, "serviceType");
            Check.MustNotNull(lifecyleFunc, "lifecyleFunc");

            var interfaces = serviceType.GetInterfaces();
            foreach (var inter in interfaces)
            {
                // A named mapping lets several implementations of one interface be registered side
                // by side instead of overwriting each other.
                that.RegisterType(inter, serviceType, name, lifecyleFunc());
            }

            return that;
        }

        #endregion
    }
}
