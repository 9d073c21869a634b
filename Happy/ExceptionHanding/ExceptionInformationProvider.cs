/*
 * Builds a key/value result describing an exception. CreateInformation starts from success=false,
 * the exception's type name and its message, then merges in the output of a provider registered
 * for the exact runtime type; with no such provider, types never registered as friendly get the
 * type name replaced by a default resource message. Both registries are static dictionaries shared
 * by the whole process, so registration has to happen before the exceptions it should affect are
 * handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Happy.ExtentionMethods;

namespace Happy.ExceptionHanding
{
    /// <summary>
    /// 异常信息提供者，主要提供异常返回值
    /// </summary>
    public abstract class ExceptionInformationProvider<TException> : IExceptionInformationProvider
        where TException : Exception
    {
        /// <summary>
        /// 创建返回值
        /// </summary>
        protected abstract object CreateResult(TException exception);
        /// <summary>
        /// 创建异常信息
        /// </summary>
        public object CreateInformation(Exception exception)
        {
            exception.MustNotNull("exception");
            // The `as` cast yields null when the exception is not a TException, so CreateResult
            // then receives null instead of a cast error being raised.
            return this.CreateResult(exception as TException);
        }        
    }

    /// <summary>
    /// 异常信息提供者注册机
    /// </summary>
    public static class ExceptionInformationProviderRegistry
    {
        /// <summary>
        /// Lookups use only the exact runtime type, so a provider registered for a base class does
        /// not apply to derived exceptions.
        /// </summary>
        static readonly Dictionary<Type, IExceptionInformationProvider> _providers = new Dictionary<Type, IExceptionInformationProvider>();

        /// <summary>
        /// 注册异常类型返回信息
        /// </summary>
        public static void Register<TException>(IExceptionInformationProvider provider)
            where TException : Exception
        {
            Register(typeof(TException), provider);
        }
        /// <summary>
        /// 注册异常类型返回信息
        /// </summary>
        public static void Register(Type exceptionType, IExceptionInformationProvider provider)
        {
            exceptionType.MustNotNull("exceptionType");
            provider.MustNotNull("provider");
            // Indexer assignment means registering a type again replaces its provider instead of
            // failing.
            _providers[exceptionType] = provider;
        }

        /// <summary>
        /// 创建异常后返回消息信息
        /// </summary>
        public static Dictionary<string, object> CreateInformation(Exception exception)
        {
            exception.MustNotNull("exception");
            var type = exception.GetType();
            var information = CreateDefaultInformation(exception);
            if (_providers.ContainsKey(type))
            {
                var extend = _providers[type].CreateInformation(exception).ToDictionary();
                // Provider keys win: a provider supplying "message" overwrites the exception's own
                // message, while keys it omits keep their defaults.
                foreach (var x in extend)
                    information[x.Key] = x.Value;
            }
            else if (!FriendlyExceptionRegistry.IsFriendly(exception.GetType()))
            {
                // Reached only when no provider exists; the type name is hidden behind generic
                // text, but the original "message" entry stays.
                information["exception"] = ExceptionHanding.Resource.Messages.Msg_DefaultExceptionMessage;
            }
            return information;
        }

        private static Dictionary<string, object> CreateDefaultInformation(Exception exception)
        {
            var result = new Dictionary<string, object>();
            result.Add("success", false);
            result.Add("exception", exception.GetType().Name);
            result.Add("message", exception.Message);
            return result;
        }

    }


    /// <summary>
    /// 友好异常（主要用于返回中包含异常信息）
    /// </summary>
    public static class FriendlyExceptionRegistry
    {
        /// <summary>
        /// Used as a set: only key presence is checked, and the stored true is never read.
        /// </summary>
        static readonly Dictionary<Type, bool> _exceptionTypes = new Dictionary<Type, bool>();

        /// <summary>
        /// 注册友好异常类型
        /// </summary>
        public static void Register<TException>()
            where TException : Exception
        {
            Register(typeof(TException));
        }

        /// <summary>
        /// 注册友好异常类型
        /// </summary>
        public static void Register(Type exceptionType)
        {
            exceptionType.MustNotNull("exceptionType");
            _exceptionTypes[exceptionType] = true;
        }
        /// <summary>
        /// 检查异常是否属于友好异常
        /// </summary>
        public static bool IsFriendly(Type exceptionType)
        {
            exceptionType.MustNotNull("exceptionType");
            // Exact-type check, so a subclass of a friendly exception type is not itself friendly.
            return _exceptionTypes.ContainsKey(exceptionType);
        }
    }
}
