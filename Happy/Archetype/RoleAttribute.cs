using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 角色
    /// </summary>
    public sealed class RoleAttribute : Attribute
    {
    }
}
