/*
 * Base class for MVC controllers that answer Ajax calls with JSON. It serializes results with
 * Newtonsoft.Json instead of MVC's built-in serializer, resolves services through the global
 * ServiceLocator, and turns any exception thrown in an action into a JSON result built by
 * ExceptionInformationProviderRegistry.
 */
using System.Web.Mvc;
using CommonServiceLocator;
using Happy.ExceptionHanding;
using Newtonsoft.Json;

namespace Happy.Web.Mvc
{
    /// <summary>
    /// Ajax请求对应的Controller，返回JSON；未处理的异常返回 {success: false, exception, message}
    /// </summary>
    public abstract class AjaxController : Controller
    {
        /// <summary>
        /// 用Newtonsoft.Json序列化的JSON返回值
        /// </summary>
        protected ActionResult NewtonsoftJson(object data)
        {
            // Returned as plain content, so unlike MVC's Json() it has no JsonRequestBehavior
            // check that would block GET requests.
            return Content(JsonConvert.SerializeObject(data), "application/json");
        }

        /// <summary>
        /// 从ServiceLocator获取服务
        /// </summary>
        protected TService Service<TService>()
        {
            // Depends on ServiceLocator having been set, e.g. by
            // BootstrapService.UseServiceLocator, before an action calls it.
            return ServiceLocator.Current.GetInstance<TService>();
        }

        /// <summary>
        /// 未处理的异常转为异常信息的JSON返回值
        /// </summary>
        protected override void OnException(ExceptionContext filterContext)
        {
            filterContext.Result = NewtonsoftJson(ExceptionInformationProviderRegistry.CreateInformation(filterContext.Exception));
            // Marking the exception handled stops MVC's further exception handling, so the client
            // receives this JSON instead of an error page.
            filterContext.ExceptionHandled = true;
        }
    }
}
