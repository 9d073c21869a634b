using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 时刻明细
    /// </summary>
    public sealed class MomentDetailAttribute : Attribute
    {
    }
}
