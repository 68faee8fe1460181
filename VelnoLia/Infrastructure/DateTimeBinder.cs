using System;
using System.Globalization;
using System.Web.Mvc;

namespace VelnoLia.Infrastructure {
  public class DateTimeBinder : IModelBinder {
    public object BindModel(System.Web.Mvc.ControllerContext controllerContext, System.Web.Mvc.ModelBindingContext bindingContext) {
      // Parses with the request's current culture, so the same text can give a different date
      // under another culture. A missing value binds nothing.
      return bindingContext.ValueProvider.GetValue(bindingContext.ModelName)?.ConvertTo(typeof(DateTime), CultureInfo.CurrentCulture);
    }
  }
}
