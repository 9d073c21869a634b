using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 时刻
    /// </summary>
    public sealed class MomentAttribute : Attribute
    {
    }
}
