/*
 * Entity Framework unit of work for the navigation module, connecting through the
 * NavigationUnitOfWork connection string.
 */
using System.Data.Entity;
using Happy.Domain.EntityFramework;

namespace Happy.Navigation.Domain.EntityFramework
{
    /// <summary>
    /// 导航模块的 Entity Framework 工作单元，使用连接字符串 NavigationUnitOfWork；表由 Menus.sql 建立
    /// </summary>
    public sealed class NavigationUnitOfWork : UnitOfWork, INavigationUnitOfWork
    {
        static NavigationUnitOfWork()
        {
            // A null initializer turns off database initialization for this context, so Entity
            // Framework does not create or migrate the schema and the tables must already exist.
            Database.SetInitializer<NavigationUnitOfWork>(null);
        }

        /// <summary>
        /// The name= prefix makes Entity Framework require this connection string in the
        /// configuration file instead of reading the text as a database name.
        /// </summary>
        public NavigationUnitOfWork()
            : base("name=NavigationUnitOfWork")
        {
        }
    }
}
