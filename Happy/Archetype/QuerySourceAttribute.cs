using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 查询源
    /// </summary>
    public sealed class QuerySourceAttribute : Attribute
    {
    }
}
