namespace Happy.Domain.EntityFramework
{
    /// <summary>
    /// 定义工作单元拦截器的方式
    /// </summary>
    public interface IInterceptor
    {
        /// <summary>
        /// 执行 <see cref="UnitOfWork.Flush"/> 前发生
        /// </summary>
        void BeforeFlush(UnitOfWork unitOfWork);

        /// <summary>
        /// 执行 <see cref="UnitOfWork.Flush"/> 完成后发生
        /// </summary>
        void AfterFlush(UnitOfWork unitOfWork);
    }
}
