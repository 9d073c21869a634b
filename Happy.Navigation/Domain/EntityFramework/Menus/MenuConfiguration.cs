/*
 * Configures Entity Framework's mapping of Menu so that OptimisticKey is a row version stored in a
 * blob column.
 */
using System.Data.Entity.ModelConfiguration;
using Happy.Navigation.Domain.Menus;

namespace Happy.Navigation.Domain.EntityFramework.Menus
{
    /// <summary>
    /// 菜单的 Entity Framework 映射：OptimisticKey 是行版本
    /// </summary>
    public sealed class MenuConfiguration : EntityTypeConfiguration<Menu>
    {
        public MenuConfiguration()
        {
            // IsRowVersion makes Entity Framework treat the value as store-generated and use it as
            // a concurrency token in updates and deletes.
            Property(x => x.OptimisticKey).IsRowVersion().HasColumnType("blob");
        }
    }
}
