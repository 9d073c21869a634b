using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 述之于别或其他元素
    /// </summary>
    public sealed class DescriptionAttribute : Attribute
    {
    }
}
