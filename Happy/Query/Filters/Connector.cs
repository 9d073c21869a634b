namespace Happy.Query.Filters
{
    /// <summary>
    /// 连接单元
    /// </summary>
    public enum Connector
    {
        //无
        Empty = 0,
        //非
        Not = 1,
        //与
        And = 2,
        //或
        Or = 3,
        //与非
        AndNot = 4,
        //或非
        OrNot = 5,
    }

}
