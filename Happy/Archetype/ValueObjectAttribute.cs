using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 值对象
    /// </summary>
    public sealed class ValueObjectAttribute : Attribute
    {
    }
}
