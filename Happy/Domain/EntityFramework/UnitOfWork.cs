/*
 * Entity Framework DbContext that also serves as the unit of work, running registered interceptors
 * around each save. Flush calls every interceptor's BeforeFlush in registration order, then
 * SaveChanges, then every AfterFlush in the same order.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using Happy.ExtentionMethods;

namespace Happy.Domain.EntityFramework
{
    /// <summary>
    /// Entity Framework 实现的工作单元
    /// </summary>
    public class UnitOfWork : DbContext, IUnitOfWork
    {
        /// <summary>
        /// 初始化工作单元拦截器
        /// </summary>
        private readonly List<IInterceptor> _interceptors = new List<IInterceptor>();

        #region Ctor

        /// <summary>
        /// 初始化 <see cref="UnitOfWork"/> 类型的实例
        /// </summary>
        protected UnitOfWork()
        {
        }

        /// <summary>
        /// 初始化 <see cref="UnitOfWork"/> 类型的实例
        /// </summary>
        protected UnitOfWork(string nameOrConnectionString)
            : base(nameOrConnectionString)
        {
        }

        #endregion

        #region IUnitOfWork 成员

        /// <summary>
        /// 执行提交更改
        /// </summary>
        public void Flush()
        {
            try
            {
                foreach (var interceptor in _interceptors)
                {
                    // An exception thrown here stops the flush before SaveChanges, so nothing is
                    // written.
                    interceptor.BeforeFlush(this);
                }
                SaveChanges();
                foreach (var interceptor in _interceptors)
                {
                    interceptor.AfterFlush(this);
                }
            }
            catch (DbUpdateConcurrencyException exception)
            {
                // Only concurrency conflicts are translated, with the original exception passed
                // along; any other failure propagates unchanged.
                throw new OptimisticConcurrencyException(exception);
            }
        }

        /// <summary>
        /// 从上下文中删除所有更改
        /// </summary>
        public void Clear()
        {
            // The entries are copied to a list first because detaching removes them from tracking
            // while the sequence is being walked.
            ChangeTracker.Entries().ToList().ForEach(entry => entry.State = EntityState.Detached);
        }

        /// <summary>
        /// 注册一个拦截器
        /// </summary>
        public UnitOfWork RegisterInterceptor(IInterceptor interceptor)
        {
            Check.MustNotNull(interceptor, "interceptor");
            _interceptors.Add(interceptor);
            // Returns itself so that registrations can be chained.
            return this;
        }

        #endregion

        /// <summary>
        /// 模型被创建时执行
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // GetType() gives the runtime subclass, so configurations are scanned in the assembly
            // that defines it.
            modelBuilder.Configurations.AddFromAssembly(GetType().Assembly);
        }
    }
}
