/*
 * Base classes that give application services a repository and a unit of work, both resolved
 * through the service locator. They also provide a helper that binds a role object to an
 * aggregate. The three-parameter form fixes the repository type to the generic IRepository for
 * that aggregate and id.
 */
using Happy.Domain;
using Happy.Primitive;

namespace Happy.Application.Domain
{
    public abstract class ApplicationService<TAggregate, TId, TUnitOfWork, TRepository> :
        ServiceBase
        where TAggregate : IAggregateRoot<TId>
        where TUnitOfWork : IUnitOfWork
        where TRepository : IRepository<TAggregate, TId>
    {
        protected virtual void SaveChanges()
        {
            UnitOfWork.Flush();
        }

        protected TRepository Repository
        {
            // Resolved once per service instance and cached by ServiceBase, so repeated reads
            // return the same repository object.
            get { return Service<TRepository>(); }
        }

        protected TUnitOfWork UnitOfWork
        {
            get { return Service<TUnitOfWork>(); }
        }

        protected TRole PalyRole<TRole>(TAggregate actor)
            where TRole : IRole<TAggregate, TId>
        {
            // The role comes from the per-instance cache, so calling this twice with the same
            // TRole on one service rebinds that single role object to the latest actor.
            TRole role = Service<TRole>();
            role.SetActor(actor);

            return role;
        }
    }

    public abstract class ApplicationService<TAggregate, TId, TUnitOfWork> :
        ApplicationService<TAggregate, TId, TUnitOfWork, IRepository<TAggregate, TId>>
        where TAggregate : IAggregateRoot<TId>
        where TUnitOfWork : IUnitOfWork
    {
    }
}
