/*
 * Re-parents tree nodes and keeps descendant paths in step. A move by parent id either makes the
 * node a root or loads the parent and moves the node under it. Moving under a parent rejects
 * targets inside the node's own subtree, updates the node's path, and then hands the old and new
 * paths to the path repairer so descendants are rewritten. Moving to the current parent, or making
 * a root node a root, does nothing.
 */
using Happy.Domain;
using System;

namespace Happy.Domain.CommonModel.TreeLike
{
    public class MoveNodeService<TNodePathRepairer> :
        DomainService
        where TNodePathRepairer : INodePathRepairer
    {
        public void MoveNodeTo<TNode, TId>(TNode node, TId? parentId)
            where TNode : TreeNode<TId>
            where TId : struct
        {
            // Nullable equality: if both are null, or both hold the same value, the method returns
            // early and no paths are rewritten.
            if (node.ParentId.Equals(parentId))
                return;

            if (!parentId.HasValue)
            {
                MoveNodeToRoot<TNode, TId>(node);
            }
            else
            {
                TNode parent = LoadAggregate<TNode, TId>(parentId);
                MoveNodeTo<TNode, TId>(node, parent);
            }
        }

        public void MoveNodeTo<TNode, TId>(TNode node, TNode parent)
            where TNode : TreeNode<TId>
            where TId : struct
        {
            if (node.ParentId.Equals(parent.Id))
                return;

            // Appending the separator to both paths prevents false prefix matches. For example, if
            // the node path is P, the target P itself or P plus the separator plus more matches,
            // but a node whose path merely starts with the characters of P does not.
            if ((parent.NodePath + TreeNodeConstant.NodePathSeparator).StartsWith(node.NodePath + TreeNodeConstant.NodePathSeparator, StringComparison.Ordinal))
                throw new DomainException("A node cannot be moved under itself or one of its descendants.");

            // The old path must be read before MoveTo overwrites it, or the repairer would have
            // nothing to locate the descendants by.
            string oldNodePath = node.NodePath;

            node.MoveTo(parent);

            string newNodePath = node.NodePath;

            Service<TNodePathRepairer>().UpdateDescendantsNodePath<TNode>(oldNodePath, newNodePath);
        }

        public void MoveNodeToRoot<TNode, TId>(TNode node)
            where TNode : TreeNode<TId>
            where TId : struct
        {
            if (node.ParentId == null)
                return;

            string oldNodePath = node.NodePath;

            node.AsRoot();

            string newNodePath = node.NodePath;

            Service<TNodePathRepairer>().UpdateDescendantsNodePath<TNode>(oldNodePath, newNodePath);
        }

        private TNode LoadAggregate<TNode, TId>(TId? id)
            where TNode : TreeNode<TId>
            where TId : struct
        {
            // The null branch is not reached from MoveNodeTo, which checks HasValue before calling
            // this.
            return id == null ? null : Service<IRepository<TNode, TId>>().Load(id.Value);
        }
    }
}
