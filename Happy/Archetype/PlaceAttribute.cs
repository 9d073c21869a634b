using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 描述地点信息
    /// </summary>
    public sealed class PlaceAttribute : Attribute
    {
    }
}
