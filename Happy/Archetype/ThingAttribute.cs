using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 物件
    /// </summary>
    public sealed class ThingAttribute : Attribute
    {
    }
}
