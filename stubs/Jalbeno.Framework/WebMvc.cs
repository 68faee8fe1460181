// Stand-in for the maker's framework library (Jalbeno.Framework.Web.MVC): controller helpers.
using System.IO;
using System.Web.Mvc;

namespace Jalbeno.Framework.Web.MVC
{
    public static class ControllerExtensions
    {
        /// <summary>Renders a partial view of the controller, with the model, to a string.</summary>
        public static string RenderPartialViewToString(this Controller controller, string viewName, object model)
        {
            controller.ViewData.Model = model;
            using (var writer = new StringWriter())
            {
                var view = ViewEngines.Engines.FindPartialView(controller.ControllerContext, viewName).View;
                view.Render(new ViewContext(controller.ControllerContext, view, controller.ViewData, controller.TempData, writer), writer);
                return writer.ToString();
            }
        }
    }
}
