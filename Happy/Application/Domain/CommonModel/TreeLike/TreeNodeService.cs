/*
 * Specializes the aggregate create, update and delete flow for tree nodes. Create attaches the new
 * node under a loaded parent when the view model names one, and otherwise builds a root. Update
 * only re-parents the node through the move service. Delete removes the node and then asks the
 * path repairer to delete everything below its node path. The shorter generic forms default the
 * move service to MoveNodeService and the id type to Guid.
 */
using Happy.Domain.CommonModel.TreeLike;
using Happy.Domain;
using Happy.Dto;
using Happy.Dto.CommonModel.TreeLike;

namespace Happy.Application.Domain.CommonModel.TreeLike
{
    public abstract class TreeNodeService<TNode, TViewModel, TId, TUnitOfWork, TNodePathRepairer, TMoveNodeService> :
        AggregateRootService<TNode, TViewModel, TId, TUnitOfWork>
        where TNode : TreeNode<TId>
        where TViewModel : ITreeNodeView<TId>, IId<TId>, IOptimisticKey
        where TId : struct
        where TUnitOfWork : IUnitOfWork
        where TNodePathRepairer : INodePathRepairer
        where TMoveNodeService : MoveNodeService<TNodePathRepairer>
    { 
        protected override TNode CreateAggregate(TViewModel viewModel)
        {
            // A null ParentId means a root node; when it has a value, the parent is loaded first
            // so the subclass can build the child from it.
            if (viewModel.ParentId.HasValue)
            {
                TNode parent = LoadAggregate(viewModel.ParentId.Value);
                return NewAggregate(viewModel, parent);
            }
            else
                return NewAggregate(viewModel);
        }

        protected abstract TNode NewAggregate(TViewModel viewModel, TNode parent);

        protected abstract TNode NewAggregate(TViewModel viewModel);


        protected override void UpdateAggregate(TNode aggregate, TViewModel viewModel)
        {
            TMoveNodeService moveService = Service<TMoveNodeService>();
            // Only the parent is applied from the view model here; no other view fields are
            // copied. If the parent is unchanged, the move service returns without rewriting any
            // paths.
            moveService.MoveNodeTo(aggregate, viewModel.ParentId);
        }

        protected override void DeleteAggregate(TNode aggregate)
        {
            base.DeleteAggregate(aggregate);

            // The node goes through the repository first, then its path is passed on so the
            // repairer can remove the descendants stored beneath it.
            Service<TNodePathRepairer>().DeleteDescendants<TNode>(aggregate.NodePath);
        }
    }

    public abstract class TreeNodeService<TNode, TViewModel, TId, TUnitOfWork, TNodePathRepairer> :
        TreeNodeService<TNode, TViewModel, TId, TUnitOfWork, TNodePathRepairer, MoveNodeService<TNodePathRepairer>>
        where TNode : TreeNode<TId>
        where TViewModel : ITreeNodeView<TId>, IId<TId>, IOptimisticKey
        where TId : struct
        where TUnitOfWork : IUnitOfWork
        where TNodePathRepairer : INodePathRepairer
    {
    }

    public abstract class TreeNodeService<TNode, TViewModel, TUnitOfWork, TNodePathRepairer> :
        TreeNodeService<TNode, TViewModel, System.Guid, TUnitOfWork, TNodePathRepairer>
        where TNode : TreeNode<System.Guid>
        where TViewModel : ITreeNodeView<System.Guid>, IId<System.Guid>, IOptimisticKey
        where TUnitOfWork : IUnitOfWork
        where TNodePathRepairer : INodePathRepairer
    {
    }
}
