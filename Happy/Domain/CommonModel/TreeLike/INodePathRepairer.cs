/*
 * Operations on a tree node's descendants, addressed by node path: moving them from an old parent
 * path to a new one, or deleting them.
 */
namespace Happy.Domain.CommonModel.TreeLike
{
    public interface INodePathRepairer
    {
        void UpdateDescendantsNodePath<TNode>(string oldParentNodePath, string newParentNodePath);
        void DeleteDescendants<TNode>(string parentNodePath);
    }
}
