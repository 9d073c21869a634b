using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 仓储
    /// </summary>
    public sealed class RepositoryAttribute : Attribute
    {
    }
}
