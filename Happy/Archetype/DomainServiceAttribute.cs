using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 领域服务
    /// </summary>
    public sealed class DomainServiceAttribute : Attribute
    {
    }
}
