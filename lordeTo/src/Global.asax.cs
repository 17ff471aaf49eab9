using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace lordeTo
{
    /// <summary>
    /// Starts the web app: every URL is {controller}/{action}/{id}, and the start page is the sign-in.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Login", action = "Index", id = UrlParameter.Optional });
        }
    }
}
