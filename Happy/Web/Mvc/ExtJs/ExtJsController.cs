using System.Collections.Generic;
using System.Web.Mvc;
using Happy.Dto;
using Happy.Web.Mvc;

namespace Happy.Web.Mvc.ExtJs
{
    /// <summary>
    /// ExtJs对应的Controller，成功返回状态为true
    /// </summary>
    public abstract class ExtJsController : AjaxController
    {
		/// <summary>
		/// 分页JSON返回值。<see href="http://docs.sencha.com/ext-js/4-1/#!/api/Ext.data.JsonReader" />
		/// </summary>
		/// <param name="items">分页数据集</param>
		/// <param name="total">全部分页数据总数</param>
		/// <returns></returns>
		protected ActionResult PageResult(IEnumerable<object> items, long total)
		{
			// total counts every matching row, not just this page. For example, a last page can
			// hold 3 items while total is 23.
			return NewtonsoftJson(new
			{
				success = true,
				items = items,
				total = total
			});
		}

		/// <summary>
		/// 取列表返回值 <see href="http://docs.sencha.com/ext-js/4-1/#!/api/Ext.data.reader.Json" />
		/// </summary>
		/// <param name="items">数据集</param>
		/// <returns></returns>
		protected ActionResult FetchResult(IEnumerable<object> items)
		{
			// These are the same success and items keys as PageResult, minus total, so one reader
			// setup handles both.
			return NewtonsoftJson(new
			{
				success = true,
				items = items
			});
		}

		/// <summary>
		/// 取单个对象返回值
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		protected ActionResult SingleResult(object item)
		{
			// 保持与PageResult，FetchResult返回值结构一致 <see href="http://docs.sencha.com/ext-js/4-1/#!/api/Ext.data.JsonReader" />
			return NewtonsoftJson(new
			{
				success = true,
				items = item
			});
		}
    }
}
