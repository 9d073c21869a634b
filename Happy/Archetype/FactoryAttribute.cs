using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 构造器
    /// </summary>
    public sealed class FactoryAttribute : Attribute
    {
    }
}
