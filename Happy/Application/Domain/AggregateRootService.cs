/*
 * Runs the create, update and delete flows for one aggregate root type behind a view model. Each
 * flow builds or loads the aggregate, lets the subclass apply its change, calls SaveChanges to
 * flush the unit of work, and only then calls an On...Success hook. Update and Delete load by the
 * view model's Id and check its optimistic key before any change, so a stale key throws and the
 * loaded aggregate is left untouched.
 */
using Happy.Domain;
using Happy.Dto;

namespace Happy.Application.Domain
{
    public abstract class AggregateRootService<TAggregateRoot, TViewModel, TId, TUnitOfWork> :
        ApplicationService<TAggregateRoot, TId, TUnitOfWork>,
        IAggregateRootService<TViewModel>
        where TAggregateRoot : IAggregateRoot<TId>
        where TViewModel : IId<TId>, IOptimisticKey
        where TUnitOfWork : IUnitOfWork
    {
        public void Create(TViewModel viewModel)
        {
            TAggregateRoot aggregate = CreateAggregate(viewModel);
            SaveAggregate(aggregate);
            SaveChanges();
            // Runs after the flush, so the view model only receives the aggregate's Id once
            // SaveChanges has returned without throwing.
            OnCreateSuccess(aggregate, viewModel);
        }

        protected abstract TAggregateRoot CreateAggregate(TViewModel viewModel);

        protected virtual void SaveAggregate(TAggregateRoot aggregate)
        {
            Repository.Save(aggregate);
        }

        protected virtual void OnCreateSuccess(TAggregateRoot aggregate, TViewModel viewModel)
        {
            viewModel.Id = aggregate.Id;
        }


        public void Update(TViewModel viewModel)
        {
            TAggregateRoot aggregate = LoadAggregate(viewModel.Id);
            // Must come before UpdateAggregate so that a mismatched key stops the update before
            // the aggregate is modified.
            CheckOptimisticConcurrency(aggregate, viewModel);

            UpdateAggregate(aggregate, viewModel);
            SaveChanges();
            OnUpdateSuccess(aggregate, viewModel);

        }

        protected virtual TAggregateRoot LoadAggregate(TId id)
        {
            return Repository.Load(id);
        }

        protected virtual void CheckOptimisticConcurrency(TAggregateRoot aggregate, TViewModel viewModel)
        {
            // For aggregates deriving from AggregateRoot, this throws when the stored key is null
            // or differs byte for byte from the view model's key.
            aggregate.CheckConcurrent(viewModel.OptimisticKey);
        }

        protected abstract void UpdateAggregate(TAggregateRoot aggregate, TViewModel viewModel);

        protected virtual void OnUpdateSuccess(TAggregateRoot aggregate, TViewModel viewModel)
        {
        }


        public void Delete(TViewModel viewModel)
        {
            TAggregateRoot aggregate = LoadAggregate(viewModel.Id);
            // Same order as Update: the key check runs before the repository delete, so a stale
            // view model never deletes anything.
            CheckOptimisticConcurrency(aggregate, viewModel);

            DeleteAggregate(aggregate);
            SaveChanges();
            OnDeleteSuccess(aggregate, viewModel);
        }

        protected virtual void DeleteAggregate(TAggregateRoot aggregate)
        {
            Repository.Delete(aggregate);
        }

        protected virtual void OnDeleteSuccess(TAggregateRoot aggregate, TViewModel viewModel)
        {
        }
    }
}
