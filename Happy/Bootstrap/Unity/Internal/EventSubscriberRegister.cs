/*
 * Convention that claims types whose name ends in "EventSubscriber" and maps each of their
 * interfaces to them, creating a new instance on every resolve.
 */
using System;
using Happy.Unity;
using Microsoft.Practices.Unity;

namespace Happy.Bootstrap.Unity.Internal
{
    /// <summary>
    /// 规则寄存器（EventSubscriber注册）
    /// </summary>
    internal class EventSubscriberRegister : IConventionRegister
    {
        #region IConventionRegister接口成员实现

        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="container">容器</param>
        /// <param name="serviceType">Type</param>
        /// <returns>如果注册成功则为true</returns>
        public bool Register(IUnityContainer container, Type serviceType)
        {
            if (serviceType.Name.EndsWith("EventSubscriber"))
            {
                // The type's full name is the registration name, so several subscribers for the
                // same interface coexist rather than replacing one another.
                container.RegisterTypeForAllInterface(serviceType.FullName, serviceType, () => new TransientLifetimeManager());
                return true;
            }

            return false;
        }

        #endregion
    }
}
