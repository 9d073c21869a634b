using Happy.ExtentionMethods;

namespace Happy.Domain.EntityFramework
{
    /// <summary>
    /// 仓储拦截器
    /// </summary>
    public abstract class Interceptor<TUnitOfWork> : IInterceptor
        where TUnitOfWork : UnitOfWork
    {
        /// <summary>
        /// 执行 <see cref="UnitOfWork.Flush"/> 前发生
        /// </summary>
        public void BeforeFlush(UnitOfWork unitOfWork)
        {
            // The null check is on the base type. The as cast still yields null when the unit of
            // work is not a TUnitOfWork, so overrides may receive null.
            Check.MustNotNull(unitOfWork, "unitOfWork");
            BeforeFlush(unitOfWork as TUnitOfWork);
        }

        /// <summary>
        /// 执行 <see cref="UnitOfWork.Flush"/> 完成后发生
        /// </summary>
        public void AfterFlush(UnitOfWork unitOfWork)
        {
            Check.MustNotNull(unitOfWork, "unitOfWork");
            // The same cast rule as BeforeFlush applies here.
            AfterFlush(unitOfWork as TUnitOfWork);
        }

        /// <summary>
        /// 执行 <see cref="UnitOfWork.Flush"/> 前发生
        /// </summary>
        protected virtual void BeforeFlush(TUnitOfWork unitOfWork)
        {
        }

        /// <summary>
        /// 执行 <see cref="UnitOfWork.Flush"/> 完成后发生
        /// </summary>
        protected virtual void AfterFlush(TUnitOfWork unitOfWork)
        {
        }
    }
}
