namespace Happy.Query.Filters
{
    /// <summary>
    /// 过滤器
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// 操作单元
        /// </summary>
        Connector Connector { get; }

        /// <summary>
        /// 访问者模式
        /// </summary>
        void Accept(IFilterVisitor visitor);
    }


    /// <summary>
    /// 过滤器访问者
    /// </summary>
    public interface IFilterVisitor
    {
        /// <summary>
        /// 访问分组
        /// </summary>
        void Visit(FilterGroup group);

        /// <summary>
        /// 访问过滤器
        /// </summary>
        void Visit(Filter filter);
    }

}
