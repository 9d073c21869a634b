using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 参与者
    /// </summary>
    public sealed class PartyAttribute : Attribute
    {
    }
}
