using System;
using Microsoft.Practices.Unity;

namespace Happy.Bootstrap.Unity
{
    /// <summary>
    /// 规则寄存器接口
    /// </summary>
    public interface IConventionRegister
    {
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="container">容器</param>
        /// <param name="serviceType">Type</param>
        /// <returns>如果注册成功则为true</returns>
        bool Register(IUnityContainer container, Type serviceType);
    }
}
