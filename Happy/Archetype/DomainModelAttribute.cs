using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 领域模型
    /// </summary>
    public sealed class DomainModelAttribute : Attribute
    {
    }
}
