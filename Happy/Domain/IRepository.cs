namespace Happy.Domain
{
    /// <summary>
    /// 仓储的标记接口
    /// </summary>
    public interface IRepository
    {
    }
}
