/*
 * Bootstrap plugin that scans an assembly and registers its concrete types in a Unity container.
 * Each type is offered to the added conventions in insertion order; the first that returns true
 * handles it, and any type none claims is mapped from all its interfaces as transient. Conventions
 * must be added before Start runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Happy.ExtentionMethods;
using Microsoft.Practices.Unity;

namespace Happy.Bootstrap.Unity
{
    /// <summary>
    /// 制定规则注册服务的插件
    /// </summary>
    public sealed class RegisterServiceByConventionPlugin : IBootstrapPlugin
    {
        #region 定义字段

        private readonly IUnityContainer _unityContainer;
        /// <summary>
        /// Ordered list; earlier entries take precedence over later ones.
        /// </summary>
        private readonly List<IConventionRegister> _convertions = new List<IConventionRegister>();

        #endregion

        #region 构造函数

        public RegisterServiceByConventionPlugin(IUnityContainer unityContainer)
        {
            Check.MustNotNull(unityContainer, "unityContainer");
            _unityContainer = unityContainer;
        }

        #endregion

        #region IBootstrapPlugin接口实现

        public void Start(IBootstrapService bootstrapService, Assembly assembly)
        {
            Check.MustNotNull(bootstrapService, "bootstrapService");
            Check.MustNotNull(assembly, "assembly");

            foreach (Type type in assembly.GetTypes())
            {
                // Static classes are abstract in metadata, so they are skipped here too.
                if (type.IsAbstract || type.IsInterface) continue;
                bool isSuccess = false;
                foreach (var convertion in _convertions)
                {
                    // The || short-circuits, so once a convention claims the type, later ones are
                    // not called: with EventSubscriberRegister added before UnitOfWorkRegister, a
                    // type named OrderEventSubscriber is handled by the first, and the second
                    // never sees it.
                    isSuccess = isSuccess || convertion.Register(_unityContainer, type);
                }

                if (!isSuccess)
                {
                    // Fallback for unclaimed types: unnamed, transient, and overwriting any
                    // earlier default mapping for the same interface.
                    _unityContainer.RegisterTypeForAllInterface(type, () => new TransientLifetimeManager());
                }
            }
        }

        #endregion

        #region 增加寄存器方法

        /// <summary>
        /// 增加寄存器
        /// </summary>
        /// <param name="convertion">规则寄存器</param>
        public RegisterServiceByConventionPlugin AddConvertion(IConventionRegister convertion)
        {
            Check.MustNotNull(convertion, "convertion");
            _convertions.Add(convertion);
            return this;
        }

        #endregion
    }
}
