/*
 * Holds one checkbox entry for a list: the submitted value, the label shown and whether it is
 * checked.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Html;

namespace VelnoLia.Infrastructure
{
    public class CheckBoxListInfo
    {
        public string Value { get; set; }
        public string DisplayText { get; set; }
        public bool IsChecked { get; set; }
    }
}
