/*
 * Contract for create, update and delete operations, each taking the whole view model as its
 * input.
 */
using Happy.Domain;
using Happy.Primitive;

namespace Happy.Application.Domain
{
    public interface IAggregateRootService<TViewModel>
    {
        void Create(TViewModel viewModel);
        void Update(TViewModel viewModel);
        void Delete(TViewModel viewModel);
    }
}
