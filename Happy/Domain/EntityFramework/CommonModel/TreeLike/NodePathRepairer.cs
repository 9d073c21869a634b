/*
 * Updates or deletes all descendants of a tree node with one SQL statement per call. The statement
 * runs at once through the unit of work's Database rather than through tracked entities, so nodes
 * already loaded in the context keep their old NodePath values until reloaded.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using Happy.Domain.CommonModel.TreeLike;
using Happy.ExtentionMethods;

namespace Happy.Domain.EntityFramework.CommonModel.TreeLike
{
    /// <summary>
    /// 节点导航路径修复器
    /// </summary>
    public class NodePathRepairer<TUnitOfWork> : INodePathRepairer
        where TUnitOfWork : UnitOfWork
    {
        /// <summary>
        /// 初始化工作单元
        /// </summary>
        private readonly TUnitOfWork _unitOfWork;

        /// <summary>
        /// 初始化 <see cref="NodePathRepairer{TUnitOfWork}"/> 类型的新实例
        /// </summary>
        public NodePathRepairer(TUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// 使用替换的方式全量更新父节点下的所有子孙节点的导航路径
        /// </summary>
        public void UpdateDescendantsNodePath<TNode>(
            string oldParentNodePath, string newParentNodePath)
        {
            // The table name is the pluralized name of the node type, so it must match how that
            // entity is mapped.
            var tableName = GetTableName<TNode>();
            // The doubled braces leave literal {0}, {1} and {2} placeholders that
            // ExecuteSqlCommand binds as parameters; only the table and column names are spliced
            // in as text.
            var sqlCommand = $"UPDATE {tableName} " +
                    $"SET {TreeNodeConstant.NodePathPropertyName} = " +
                    $"REPLACE({TreeNodeConstant.NodePathPropertyName}, {{0}}, {{1}}) " +
                    $"WHERE {TreeNodeConstant.NodePathPropertyName} LIKE {{2}}";
            // The pattern puts the separator before the wildcard, so the parent row itself is not
            // matched, only rows beneath it at any depth.
            _unitOfWork.Database.ExecuteSqlCommand(sqlCommand,
                oldParentNodePath, newParentNodePath,
                oldParentNodePath + TreeNodeConstant.NodePathSeparator + "%");
        }

        /// <summary>
        /// 删除父节点下所有子孙节点
        /// </summary>
        public void DeleteDescendants<TNode>(string parentNodePath)
        {
            var tableName = GetTableName<TNode>();
            var sqlCommand = $"DELETE FROM {tableName} " +
                    $"WHERE {TreeNodeConstant.NodePathPropertyName} LIKE {{0}}";
            _unitOfWork.Database.ExecuteSqlCommand(sqlCommand,
                parentNodePath + TreeNodeConstant.NodePathSeparator + "%");
        }

        /// <summary>
        /// 获取节点的表名称
        /// </summary>
        private static string GetTableName<TNode>()
        {
            return typeof (TNode).Name.ToPluralize();
        }
    }
}
