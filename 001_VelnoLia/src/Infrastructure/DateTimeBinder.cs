using System;
using System.Globalization;
using System.Web.Mvc;

namespace VelnoLia.Infrastructure {
  public class DateTimeBinder : IModelBinder {
    public object BindModel(System.Web.Mvc.ControllerContext controllerContext, System.Web.Mvc.ModelBindingContext bindingContext) {
      // Parses with the request's current culture, so the same text can give a different date
      // under another culture.
      var value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
      bindingContext.ModelState.SetModelValue(bindingContext.ModelName, value);
      try {
        return value.ConvertTo(typeof(DateTime), CultureInfo.CurrentCulture);
      } catch (InvalidOperationException ex) {
        bindingContext.ModelState.AddModelError(bindingContext.ModelName, ex);
        return null;
      }
    }
  }
}
