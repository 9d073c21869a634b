namespace Happy.Domain.CommonModel.TreeLike
{
    /// <summary>
    /// 树节点的常量
    /// </summary>
    public static class TreeNodeConstant
    {
        /// <summary>
        /// 导航路径中节点Id之间的分隔符
        /// </summary>
        public const string NodePathSeparator = "/";

        /// <summary>
        /// 导航路径的属性（列）名
        /// </summary>
        public const string NodePathPropertyName = "NodePath";
    }
}
