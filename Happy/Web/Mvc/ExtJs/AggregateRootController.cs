/*
 * Maps ExtJs data requests onto an aggregate's application and query services and answers in the
 * JSON shape the ExtJs controllers share. Create and Update write through ApplicationService and
 * then reload the saved model through LoadModel, so the client gets back the stored state rather
 * than what it posted. The read actions Page, Load and Fetch each hand off to a protected virtual
 * hook (PageModels, LoadModel, FetchModels), which subclasses override to change the query while
 * keeping the action and response shape. Both services are looked up through Service<T>() on every
 * property access, and neither is cached in a field. The one-parameter subclass fixes the Id type
 * to Guid.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Happy.Application.Domain;
using Happy.Application.Query;
using Happy.Dto;
using Happy.Query;
using Happy.Web.Mvc;

namespace Happy.Web.Mvc.ExtJs
{
    /// <summary>
    /// ExtJs对应的聚合的Controller
    /// </summary>
    public abstract class AggregateRootController<TViewModel, TId>
        : ExtJsController where TViewModel : class, IId<TId>
    {
        #region DoCommand
        /// <summary>
        /// 创建一个聚合对象
        /// </summary>
        /// <param name="item">聚合对象的模型</param>
        [ValidateInput(false)]
        public ActionResult Create(TViewModel item)
        {
            // ValidateInput(false) turns off ASP.NET request validation, so fields that contain
            // markup reach the service instead of being rejected.
            ApplicationService.Create(item);

            // item.Id is read only after Create returns, so if the service sets the Id on the
            // model, that new Id is the one reloaded.
            return NewtonsoftJson(new
            {
                success = true,
                items = LoadModel(item.Id)
            });
        }

        /// <summary>
        /// 更新一个聚合对象
        /// </summary>
        /// <param name="item">聚合对象的模型</param>
        [ValidateInput(false)]
        public ActionResult Update(TViewModel item)
        {
            // Like Create, the response carries the model re-read by Id instead of echoing the
            // posted item back.
            ApplicationService.Update(item);

            return NewtonsoftJson(new
            {
                success = true,
                items = LoadModel(item.Id)
            });
        }

        /// <summary>
        /// 删除一个聚合对象
        /// </summary>
        /// <param name="item">聚合对象的模型</param>
        [ValidateInput(false)]
        public ActionResult Delete(TViewModel item)
        {
            ApplicationService.Delete(item);
            
            // Nothing is reloaded after a delete, so the reply carries only the success flag.
            return NewtonsoftJson(new { success = true });
        }
        #endregion

        #region DoQuery
        /// <summary>
        /// 取分页的模型集合
        /// </summary>
        /// <param name="query">查询请求</param>
        /// <returns>分页的模型集合</returns>
        public ActionResult Page(QueryRequest query)
        {
            // PageModels is virtual, so an override changes the data while the paging response
            // shape stays the same.
            var page = PageModels(query);
			return PageResult(page.Items, page.TotalItems);
        }

        /// <summary>
        /// 执行取分页数据集的查询
        /// </summary>
        /// <param name="query">查询请求</param>
        /// <returns>分页数据集</returns>
        protected virtual PageResult<TViewModel> PageModels(QueryRequest query)
        {
            // Default hook: the query request goes to the query service unchanged.
            return QueryService.Page(query);
        }

        /// <summary>
        /// 取指定聚合对象的模型
        /// </summary>
        /// <param name="id">指定聚合对象的Id</param>
        /// <returns>指定聚合对象的模型</returns>
        public ActionResult Load(TId id)
        {
            var item = LoadModel(id);
			return SingleResult(item);
        }

        /// <summary>
        /// 执行取单个类对象的查询
        /// </summary>
        /// <param name="id">类对象的Id</param>
        /// <returns>类对象</returns>
        protected virtual TViewModel LoadModel(TId id)
        {
            // Load, Create and Update all go through this method, so overriding it changes what
            // all three return.
            return QueryService.SingleOrDefault(id, true);
        }

        /// <summary>
        /// 取模型集合
        /// </summary>
        /// <param name="query">查询对象</param>
        /// <returns>模型集合</returns>
        public ActionResult Fetch(QueryRequest query)
        {
            var items = FetchModels(query);
            return FetchResult(items);
        }

        /// <summary>
        /// 执行取聚合对象集合
        /// </summary>
        /// <param name="query">查询对象</param>
        /// <returns>聚合对象集合</returns>
        protected virtual IEnumerable<TViewModel> FetchModels(QueryRequest query)
        {
            // TreeNodeController overrides this to reorder the results, which changes what the
            // Fetch action returns.
            return QueryService.Fetch(query);
        }
        #endregion

        /// <summary>
        /// Resolved again on each access; callers get whatever Service&lt;T&gt;() returns at that
        /// moment.
        /// </summary>
        protected IAggregateRootService<TViewModel> ApplicationService
        {
            get { return Service<IAggregateRootService<TViewModel>>(); }
        }

        protected IQueryService<TViewModel, TId> QueryService
        {
            get { return Service<IQueryService<TViewModel, TId>>(); }
        }
    }

    /// <summary>
    /// ExtJs对应的聚合的Controller
    /// </summary>
    /// <typeparam name="TViewModel">聚合对象的模型类型</typeparam>
    public abstract class AggregateRootController<TViewModel>
        : AggregateRootController<TViewModel, Guid> where TViewModel : class, IId<Guid>
    {
    }
}
