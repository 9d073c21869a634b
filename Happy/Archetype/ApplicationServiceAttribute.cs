using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 应用服务
    /// </summary>
    public sealed class ApplicationServiceAttribute : Attribute
    {
    }
}
