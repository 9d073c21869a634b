using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 命令
    /// </summary>
    public sealed class CommandAttribute : Attribute
    {
    }
}
