/*
 * Adds tree reads to the aggregate controller: a Children action that returns the direct children
 * of one node, and a Fetch whose results come back in pre-order. TId is limited to value types so
 * the node Id can be nullable. The Guid subclass fixes the Id type.
 */
using System;
using System.Web.Mvc;
using Happy.Application.Query;
using Happy.Application.Query.CommonModel.TreeLike;
using Happy.Dto;
using Happy.Dto.CommonModel.TreeLike;
using Happy.Query;
using Happy.Query.CommonModel.TreeLike;

namespace Happy.Web.Mvc.ExtJs.CommonModel.TreeLike
{
	/// <summary>
	/// ExtJS所有树状关系的控制器
	/// </summary>
	public abstract class TreeNodeController<TViewModel, TId> : AggregateRootController<TViewModel, TId>
		where TViewModel : class, ITreeNodeView<TId>, IId<TId>, IOptimisticKey
		where TId : struct
	{
		#region DoQuery
		/// <summary>
		/// 取指定节点直接子节点的模型
		/// </summary>
		/// <param name="query">节点查询条件和其它查询条件</param>
		/// <param name="id">指定节点的Id</param>
		/// <returns>返回指定节点直接子节点的模型，它包含在一个集合中</returns>
		public ActionResult Children(QueryRequest query, TId? id)
		{
			// id is nullable, so the request may leave it out; the null goes to the tree query
			// service unchanged.
			var items = TreeNodeQueryService.Children(query, id);

			return FetchResult(items);
		}

		protected ITreeNodeQueryService<TViewModel, TId> TreeNodeQueryService
		{
			get { return Service<ITreeNodeQueryService<TViewModel, TId>>(); }
		}

		/// <summary>
		/// 先序遍历树
		/// </summary>
		/// <param name="query">查询对象</param>
		/// <returns>聚合对象集合</returns>
		protected override System.Collections.Generic.IEnumerable<TViewModel> FetchModels(QueryRequest query)
		{
			// The base Fetch action calls this override, so the flat list from the query service
			// reaches the client in pre-order with each parent before its children.
			return base.FetchModels(query).PreOrderSort<TViewModel, TId>();
		}
		#endregion
	}

	/// <summary>
	/// ExtJS所有树状关系的控制器
	/// </summary>
	public abstract class TreeNodeController<TViewModel> 
		: TreeNodeController<TViewModel, Guid>
		where TViewModel : class, ITreeNodeView<Guid>, IId<Guid>, IOptimisticKey
	{
	}
}
