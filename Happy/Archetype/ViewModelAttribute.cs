using System;

namespace Happy.Archetype
{
    /// <summary>
    /// 视图数据传输对象
    /// </summary>
    public sealed class ViewModelAttribute : Attribute
    {
    }
}
