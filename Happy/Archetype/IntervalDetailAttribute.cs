using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 时间段明细
    /// </summary>
    public sealed class IntervalDetailAttribute : Attribute
    {
    }
}
