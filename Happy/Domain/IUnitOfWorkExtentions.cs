/*
 * Creates repositories from a unit of work: interface types are resolved through the common
 * service locator, while concrete types are constructed with the unit of work as their single
 * constructor argument.
 */
using System;
using CommonServiceLocator;
using Happy.ExtentionMethods;

namespace Happy.Domain
{    
    public static class IUnitOfWorkExtentions
    {
        /// <summary>
        /// 如果repository是接口类型,通过ServiceLocator来解析呢其实现类
        /// 否则就直接以IUnitOfWork为参数调用它的构造函数来创建 
        /// </summary>
        public static TRepository CreateRepository<TRepository>(this IUnitOfWork that) where TRepository : IRepository
        {
            Check.MustNotNull(that, "that");

            if (typeof(TRepository).IsInterface)
            {
                return ServiceLocator.Current.GetInstance<TRepository>();
            }
            else
            {
                // The concrete type needs a public constructor accepting an IUnitOfWork, or
                // Activator throws instead of returning.
                return (TRepository)Activator.CreateInstance(typeof(TRepository), that);
            }
        }
    }
}
