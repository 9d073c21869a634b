/*
 * Fixes the identifier type of the four-argument AggregateRootService base to Guid, so Guid-keyed
 * aggregates and view models need only three type arguments.
 */
using Happy.Domain;
using Happy.Dto;
using Happy.ExtentionMethods;
using Happy.Primitive;
using System;

namespace Happy.Application.Domain
{
    public abstract class AggregateRootService<TAggregateRoot, TViewModel, TUnitOfWork> : AggregateRootService<TAggregateRoot, TViewModel, Guid, TUnitOfWork>
        where TAggregateRoot : IAggregateRoot<Guid>
        where TViewModel : IId<Guid>, IOptimisticKey
        where TUnitOfWork : IUnitOfWork
    {
        protected AggregateRootService() { }
    }
}
