/*
 * Adds HTML helpers: CheckBoxList overloads that pass attributes on to a four-argument overload as
 * a dictionary, and a drop-down that puts per-item attributes on each option. The drop-down
 * renders the standard select, parses that markup as XML, pairs the option elements with the items
 * by position, and returns the rewritten markup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.Routing;
using System.Xml.Linq;

namespace VelnoLia.Infrastructure {
  public static partial class HtmlHelperExtensions {
    public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper, string name, List<CheckBoxListInfo> listInfo) {
      return CheckBoxList(htmlHelper, name, listInfo, (IDictionary<string, object>) null);
    }

    public static MvcHtmlString CheckBoxList(this HtmlHelper htmlhelper, string name, List<CheckBoxListInfo> listInfo, object htmlAttributes) {
      return CheckBoxList(htmlhelper, name, listInfo, new RouteValueDictionary(htmlAttributes));
    }

    public static MvcHtmlString DropDownListWithItemAttributesFor<TModel, TValue>(this HtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TValue>> expression, IEnumerable<SelectListItemWithAttributes> selectList) {
      // The name comes from the expression plus the template prefix; for example, m => m.Country
      // under prefix "Address" gives "Address.Country".
      var id = htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(expression));
      var doc = XDocument.Parse(htmlHelper.DropDownList(id, selectList).ToString());
      var fragments = doc.Element("select").Descendants().Cast<XElement>().Select(el => el);
      for (int i = 0; i < fragments.Count(); i++) {
        var fragment = fragments.ElementAt(i);
        // The i-th element is paired with the i-th item, so the counts must line up and each
        // HtmlAttributes must be non-null; SetAttributeValue replaces any attribute of the same
        // name.
        foreach (var pair in selectList.ElementAt(i).HtmlAttributes) {
          fragment.SetAttributeValue(pair.Key, pair.Value);
        }
      }
      doc.Root.ReplaceNodes(fragments.ToArray());
      return MvcHtmlString.Create(doc.ToString());
    }
  }
}
