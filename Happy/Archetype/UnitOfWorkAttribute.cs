using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 领域模型处理上下文
    /// </summary>
    public sealed class UnitOfWorkAttribute : Attribute
    {
    }
}
