/*
 * Renders one checkbox with its label per list entry inside a div that takes the given HTML
 * attributes. All boxes share one name, so the checked values post together.
 */
using System.Collections.Generic;
using System.Text;
using System.Web.Mvc;

namespace VelnoLia.Infrastructure {
  public static partial class HtmlHelperExtensions {
    /// <summary>
    /// One checkbox with its label per entry, all under the same name, so the checked values bind to an array.
    /// </summary>
    public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper, string name, List<CheckBoxListInfo> listInfo, IDictionary<string, object> htmlAttributes) {
      var list = new TagBuilder("div");
      list.MergeAttributes(htmlAttributes);
      var items = new StringBuilder();
      for (int i = 0; i < listInfo.Count; i++) {
        var checkBox = new TagBuilder("input");
        checkBox.MergeAttribute("type", "checkbox");
        checkBox.MergeAttribute("name", name);
        checkBox.MergeAttribute("value", listInfo[i].Value);
        // Ids are the name plus the entry's index, so "roles" gives roles_0, roles_1 and so on.
        // Each label's for attribute uses the same id to point at its box.
        checkBox.MergeAttribute("id", name + "_" + i);
        if (listInfo[i].IsChecked) {
          checkBox.MergeAttribute("checked", "checked");
        }

        var label = new TagBuilder("label");
        label.MergeAttribute("for", name + "_" + i);
        // SetInnerText HTML-encodes the display text.
        label.SetInnerText(listInfo[i].DisplayText);
        items.Append("<div>").Append(checkBox.ToString(TagRenderMode.SelfClosing)).Append(label).Append("</div>");
      }

      // The items go in as raw HTML. Their text and attribute values were already encoded by
      // TagBuilder.
      list.InnerHtml = items.ToString();
      return MvcHtmlString.Create(list.ToString());
    }
  }
}
