using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 命令处理器
    /// </summary>
    public sealed class CommandHandlerAttribute : Attribute
    {
    }
}
