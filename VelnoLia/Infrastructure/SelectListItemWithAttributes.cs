/*
 * A select list item that also carries attributes for its option element.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace VelnoLia.Infrastructure {
  public class SelectListItemWithAttributes : SelectListItem {
    public IDictionary<string, string> HtmlAttributes { get; set; }
  }
}
