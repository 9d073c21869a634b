/*
 * Tree node view data: its id, a nullable parent id and a node path.
 */
using Happy.Dto;

namespace Happy.Dto.CommonModel.TreeLike
{
    public interface ITreeNodeView<TId>
        where TId : struct
    {
        TId Id { get; set; }
        TId? ParentId { get; set; }
        string NodePath { get; set; }
    }
}
