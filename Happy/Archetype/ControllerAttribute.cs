using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 控制器
    /// </summary>
    public sealed class ControllerAttribute : Attribute
    {
    }
}
