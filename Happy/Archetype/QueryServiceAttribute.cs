using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 查询服务
    /// </summary>
    public sealed class QueryServiceAttribute : Attribute
    {
    }
}
