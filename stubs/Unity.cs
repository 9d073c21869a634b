// stubs/：Microsoft.Practices.Unity（依赖注入容器）的小替代品，只有 Happy 调用的成员。
// NuGet 只提供 Unity 5.x，其命名空间、LifetimeManager 签名和生命周期规则都与本代码所写的不同。
// 规则：把接口映射到类型时给出的生命周期管理器管辖该类型本身（以最后一次为准），
// 因此同一请求或线程中，该类型及映射到它的每个接口都解析为同一个实例。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommonServiceLocator;

namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// 生命周期管理器：保存并取回一个类型的实例
    /// </summary>
    public abstract class LifetimeManager
    {
        public abstract object GetValue();

        public abstract void SetValue(object newValue);

        public abstract void RemoveValue();
    }

    /// <summary>
    /// 每次解析都创建新实例
    /// </summary>
    public class TransientLifetimeManager : LifetimeManager
    {
        public override object GetValue()
        {
            return null;
        }

        public override void SetValue(object newValue)
        {
        }

        public override void RemoveValue()
        {
        }
    }

    /// <summary>
    /// 每个线程一个实例
    /// </summary>
    public class PerThreadLifetimeManager : LifetimeManager
    {
        private readonly ThreadLocal<object> _value = new ThreadLocal<object>();

        public override object GetValue()
        {
            return _value.Value;
        }

        public override void SetValue(object newValue)
        {
            _value.Value = newValue;
        }

        public override void RemoveValue()
        {
            _value.Value = null;
        }
    }

    /// <summary>
    /// 对象容器
    /// </summary>
    public interface IUnityContainer
    {
        IUnityContainer RegisterType(Type from, Type to, LifetimeManager lifetimeManager);

        IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager);

        object Resolve(Type type, string name);

        IEnumerable<object> ResolveAll(Type type);
    }

    /// <summary>
    /// 对象容器：构造函数注入（参数最多的公共构造函数），未注册的具体类直接创建
    /// </summary>
    public class UnityContainer : IUnityContainer
    {
        private readonly Dictionary<Tuple<Type, string>, Type> _mappings = new Dictionary<Tuple<Type, string>, Type>();
        private readonly Dictionary<Type, LifetimeManager> _lifetimes = new Dictionary<Type, LifetimeManager>();

        public IUnityContainer RegisterType(Type from, Type to, LifetimeManager lifetimeManager)
        {
            return RegisterType(from, to, null, lifetimeManager);
        }

        public IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager)
        {
            _mappings[Tuple.Create(from, name)] = to;
            _lifetimes[to] = lifetimeManager;
            return this;
        }

        public object Resolve(Type type, string name)
        {
            Type to;
            if (!_mappings.TryGetValue(Tuple.Create(type, name), out to))
            {
                if (type.IsAbstract || type.IsInterface)
                    throw new InvalidOperationException("The type " + type + " is not registered.");
                to = type;
            }

            LifetimeManager lifetime;
            if (!_lifetimes.TryGetValue(to, out lifetime))
                return Build(to);

            var value = lifetime.GetValue();
            if (value == null)
            {
                value = Build(to);
                lifetime.SetValue(value);
            }
            return value;
        }

        public IEnumerable<object> ResolveAll(Type type)
        {
            return _mappings.Keys.Where(x => x.Item1 == type && x.Item2 != null)
                .Select(x => Resolve(type, x.Item2)).ToList();
        }

        private object Build(Type type)
        {
            // The InjectionConstructor attribute is ignored, and a tie between the longest
            // constructors is settled by order instead of raising an error as Unity does.
            var constructor = type.GetConstructors().OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
                throw new InvalidOperationException("The type " + type + " has no public constructor.");

            // Only constructor parameters are resolved, and Dependency attributes on properties
            // are not injected as they are in Unity.
            var arguments = constructor.GetParameters().Select(x => Resolve(x.ParameterType, null)).ToArray();
            return constructor.Invoke(arguments);
        }
    }

    /// <summary>
    /// 以 IUnityContainer 实现的 CommonServiceLocator
    /// </summary>
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocator(IUnityContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _container.ResolveAll(serviceType);
        }
    }
}
