/*
 * Tree node aggregate that stores its parent id and a materialized path of ids joined by a
 * separator. A root's path is the separator followed by its own id. A child's path is the parent's
 * path, then the separator, then its own id.
 */
namespace Happy.Domain.CommonModel.TreeLike
{
    public abstract class TreeNode<TId> : AggregateRoot<TId>
        where TId : struct
    {
        protected TreeNode()
        {
        }

        protected TreeNode(TId id)
            : base(id)
        {
            AsRoot();
        }

        protected TreeNode(TId id, TreeNode<TId> parent)
            : base(id)
        {
            MoveTo(parent);
        }

        public TId? ParentId { get; protected set; }

        public string NodePath { get; protected set; }

        protected internal void MoveTo(TreeNode<TId> parent)
        {
            ParentId = parent.Id;

            // Copies the parent's path as it is now; this node's path does not follow later
            // changes to the parent by itself.
            NodePath = parent.NodePath + TreeNodeConstant.NodePathSeparator + Id;
        }

        protected internal void AsRoot()
        {
            ParentId = null;

            NodePath = string.Empty + TreeNodeConstant.NodePathSeparator + Id;
        }
    }
}
