/*
 * Flat read model of a menu returned by queries, carrying its tree position as a parent id and
 * node path, plus the row-version bytes used in optimistic concurrency checks.
 */
using System;
using Happy.Dto;
using Happy.Dto.CommonModel.TreeLike;

namespace Happy.Navigation.Query.Menus
{
    /// <summary>
    /// 菜单视图
    /// </summary>
    public sealed class MenuView : ITreeNodeView<Guid>, IId<Guid>, IOptimisticKey
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Null marks a root menu; TreeNodeExtentions.Children and PreOrderSort both treat a
        /// missing ParentId as a root.
        /// </summary>
        public Guid? ParentId { get; set; }

        public string NodePath { get; set; }

        public byte[] OptimisticKey { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int Order { get; set; }
    }
}
