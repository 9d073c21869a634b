using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 复合类型
    /// </summary>
    public sealed class ComplexTypeAttribute : Attribute
    {
    }
}
