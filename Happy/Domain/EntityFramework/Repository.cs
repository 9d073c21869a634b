using System;
using System.Linq;
using System.Data.Entity;
using Happy.ExtentionMethods;

namespace Happy.Domain.EntityFramework
{
    /// <summary>
    /// EntityFramework 实现的聚合根仓储
    /// </summary>
    public class Repository<TUnitOfWork, TAggregateRoot, TId> 
        : IRepository<TAggregateRoot, TId>, ISupportQueryable<TAggregateRoot>
        where TUnitOfWork : UnitOfWork
        where TAggregateRoot : class, IAggregateRoot<TId> {

        /// <summary>
        /// 初始化工作单元
        /// </summary>
        private UnitOfWork _unitOfWork;

        /// <summary>
        /// 初始化 <see cref="Repository{TUnitOfWork, TAggregateRoot, TId}"/> 类型的新实例
        /// </summary>
        protected Repository(TUnitOfWork unitOfWork)
        {
            // The unit of work is the DbContext. Every method here only changes tracking there,
            // and nothing is written until the context saves.
            _unitOfWork = unitOfWork;
        }

        #region IRepository<TAggregateRoot,TId> 成员

        /// <summary>
        /// 检查聚合根是否已经存在于仓储中
        /// </summary>
        /// <param name="item"> 聚合根 </param>
        public bool Contains(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // Any tracked state, including Added or Deleted, counts as contained; only Detached
            // does not.
            return !(_unitOfWork.Entry(item).State == EntityState.Detached);
        }

        /// <summary>
        /// 保存聚合根
        /// </summary>
        /// <param name="item"> 被保存的聚合根 </param>
        public void Save(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // Marks the aggregate Added, so it is inserted when the unit of work saves.
            _unitOfWork.Set<TAggregateRoot>().Add(item);
        }

        /// <summary>
        /// 更新聚合根
        /// </summary>
        /// <param name="item"> 被更新的聚合根 </param>
        public void Update(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // Attaches a detached item and marks every property modified. Its current
            // OptimisticKey becomes the original value that the update is checked against.
            _unitOfWork.Entry(item).State = EntityState.Modified;
        }

        /// <summary>
        /// 删除聚合根
        /// </summary>
        /// <param name="item"> 被删除的聚合根 </param>
        public void Delete(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // A detached item is attached first; the row is removed on save.
            _unitOfWork.Entry(item).State = EntityState.Deleted;
        }

        /// <summary>
        /// 合并聚合根：已加载的同Id聚合根取其值，否则保存它
        /// </summary>
        /// <param name="item"> 被合并的聚合根 </param>
        public void Merge(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // Find returns a tracked instance without querying when one is already loaded.
            var existing = Load(item.Id);
            // With no stored aggregate, item itself is added. Otherwise its scalar values are
            // copied onto the tracked instance by name, and item stays untracked.
            if (existing == null)
                Save(item);
            else
                _unitOfWork.Entry(existing).CurrentValues.SetValues(item);
        }

        /// <summary>
        /// 分离聚合根
        /// </summary>
        /// <param name="item"> 被分离的聚合根 </param>
        public void Detach(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // Stops tracking, so pending changes to the item are left out of the next save.
            _unitOfWork.Entry(item).State = EntityState.Detached;
        }

        /// <summary>
        /// 附加聚合根
        /// </summary>
        /// <param name="item"> 被附加的聚合根 </param>
        public void Attach(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // Attached as unchanged: nothing is written unless properties change afterwards.
            _unitOfWork.Entry(item).State = EntityState.Unchanged;
        }

        /// <summary>
        /// 加载聚合根
        /// </summary>
        /// <param name="id"> 被加载的聚合根关键字 </param>
        public TAggregateRoot Load(TId id)
        {
            // Returns null when no aggregate has this id.
            return _unitOfWork.Set<TAggregateRoot>().Find(id);
        }

        /// <summary>
        /// 刷新聚合根
        /// </summary>
        /// <param name="item"> 被刷新的聚合根 </param>
        public void Refresh(TAggregateRoot item)
        {
            Check.MustNotNull(item, "item");
            // Overwrites the item's values with the database row and discards local changes.
            _unitOfWork.Entry(item).Reload();
        }

        /// <summary>
        /// 获取仓储所属的工作单元
        /// </summary>
        public IUnitOfWork UnitOfWork
        {
            get
            {
                return _unitOfWork;
            }
        }

        /// <summary>
        /// 返回一个 <see cref="IQueryable"/>
        /// </summary>
        public IQueryable<TAggregateRoot> Queryable()
        {
            // Queries the database, and results are tracked by this unit of work.
            return _unitOfWork.Set<TAggregateRoot>();
        }

        /// <summary>
        /// 获取相关联的 <see cref="System.Data.Entity.DbContext"/>
        /// </summary>
        protected DbContext DbContext
        {
            get
            {
                return _unitOfWork;
            }
        }

        #endregion
    }

    /// <summary>
    /// EntityFramework 实现的聚合根仓储
    /// </summary>
    public class Repository<TUnitOfWork, TAggregateRoot> : Repository<TUnitOfWork, TAggregateRoot, Guid>
        where TUnitOfWork : UnitOfWork
        where TAggregateRoot : class, IAggregateRoot<Guid>
    {
        /// <summary>
        /// 初始化 <see cref="Repository{TUnitOfWork, TAggregateRoot}"/> 类型的新实例
        /// </summary>
        protected Repository(TUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }
    }
}
