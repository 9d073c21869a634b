/*
 * Starts the navigation web application: Application_Start runs the bootstrap, registers two
 * exception types with FriendlyExceptionRegistry, and maps the single MVC route. Bootstrap is
 * public and static, so it can also be run outside an HTTP application.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Happy.Bootstrap;
using Happy.Bootstrap.AutoMapper;
using Happy.Bootstrap.Unity;
using Happy.Domain;
using Happy.ExceptionHanding;
using Happy.Navigation.Application.Menus;

namespace Happy.Navigation.Web
{
    /// <summary>
    /// Web应用的启动
    /// </summary>
    public class Global : HttpApplication
    {
        protected void Application_Start()
        {
            Bootstrap();
            FriendlyExceptionRegistry.Register<OptimisticConcurrencyException>();
            FriendlyExceptionRegistry.Register<DomainException>();
            // The route gives no default controller or action, so a URL must name both; only id
            // may be left out.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { id = UrlParameter.Optional });
        }

        /// <summary>
        /// 在导航模块的程序集上启动：Unity按约定注册服务和工作单元，AutoMapper加入映射配置
        /// </summary>
        public static void Bootstrap()
        {
            var bootstrapService = new BootstrapService();
            bootstrapService.IntegrateWithUnity();
            bootstrapService.UseRegisterServiceByConventionPlug().UseUnitOfWorkRegister();
            bootstrapService.IntegrateWithAutoMapper();
            // Start comes last because BootstrapService.Start runs only the plugins added before
            // it, each on the assembly that holds MenuService.
            bootstrapService.Start(typeof(MenuService).Assembly);
        }
    }
}
