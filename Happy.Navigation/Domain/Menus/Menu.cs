/*
 * Menu entity: a tree node keyed by Guid with a title and a sort order.
 */
using System;
using Happy.Domain.CommonModel.TreeLike;

namespace Happy.Navigation.Domain.Menus
{
    /// <summary>
    /// 菜单
    /// </summary>
    public class Menu : TreeNode<Guid>
    {
        /// <summary>
        /// Entity Framework can use this parameterless constructor when materializing rows; other
        /// code has to supply an id.
        /// </summary>
        protected Menu()
        {
        }

        public Menu(Guid id)
            : base(id)
        {
        }

        public Menu(Guid id, Menu parent)
            : base(id, parent)
        {
        }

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
