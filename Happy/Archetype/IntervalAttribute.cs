using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 时间段
    /// </summary>
    public sealed class IntervalAttribute : Attribute
    {
    }
}
