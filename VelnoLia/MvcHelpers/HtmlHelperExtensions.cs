/*
 * Extension methods that render HTML for MVC views: an anchor that opens a dialog described by
 * data- attributes, a plain image link, and a JavaScript-encoded string written out raw. Anchors
 * and images are built with TagBuilder and returned as MvcHtmlString or IHtmlString, so Razor does
 * not encode them again.
 */
using System.Web;
using System.Web.Mvc;
using Jalbeno.Framework.Annotations;

namespace VelnoLia.MvcHelpers {
    public static class HtmlHelperExtensions {
        /// <summary>
        /// The anchor's href is the dialog content URL, and the title and update target and URL go
        /// into data- attributes; when an image is given it replaces linkText as the anchor's
        /// content.
        /// </summary>
        public static MvcHtmlString DialogFormLink(this HtmlHelper htmlHelper, [CanBeNull] string linkId, [CanBeNull] string className, [CanBeNull] string linkText, [CanBeNull] string image, string dialogContentUrl, string dialogTitle, string updateTargetId, string updateUrl, string imageTitle = null, string imageAlt = null) {
            string imageHtmlString = null;

            if (!string.IsNullOrEmpty(image)) {
                var img = new TagBuilder("img");
                img.MergeAttribute("src", image);
                img.MergeAttribute("border", "0");
                if (!string.IsNullOrEmpty(imageTitle))
                    img.MergeAttribute("title", imageTitle);

                if (!string.IsNullOrEmpty(imageAlt))
                    img.MergeAttribute("alt", imageAlt);

                imageHtmlString = img.ToString(TagRenderMode.SelfClosing);
            }

            TagBuilder tag = new TagBuilder("a");
            // SetInnerText HTML-encodes the link text, while the image markup is assigned
            // unencoded as InnerHtml.
            if (string.IsNullOrEmpty(imageHtmlString))
                tag.SetInnerText(linkText);
            else
                tag.InnerHtml = imageHtmlString;

            // Attributes.Add throws on a duplicate key; each key is added only once on this fresh
            // tag.
            if(!string.IsNullOrEmpty(linkId))
                tag.Attributes.Add("id", linkId);

            if(!string.IsNullOrEmpty(className))
                tag.AddCssClass(className);

            tag.Attributes.Add("href", dialogContentUrl);
            tag.Attributes.Add("data-dialog-title", dialogTitle);
            tag.Attributes.Add("data-update-target-id", updateTargetId);
            tag.Attributes.Add("data-update-url", updateUrl);
            // AddCssClass puts the new class before any existing one, so className "x" gives class
            // "dialogLink x".
            tag.AddCssClass("dialogLink");

            return new MvcHtmlString(tag.ToString());
        }

        /// <summary>
        /// Like DialogFormLink's image branch, but the image is always rendered, and the anchor
        /// carries only id, class and href.
        /// </summary>
        public static MvcHtmlString ImageLink(this HtmlHelper htmlHelper, [NotNull] string targetUrl, [NotNull] string image, [CanBeNull] string linkId = null, [CanBeNull] string className = null, string imageTitle = null, string imageAlt = null)
        {
            var imgTag = new TagBuilder("img");
            imgTag.MergeAttribute("src", image);
            imgTag.MergeAttribute("border", "0");

            if (!string.IsNullOrEmpty(imageTitle))
                imgTag.MergeAttribute("title", imageTitle);

            if (!string.IsNullOrEmpty(imageAlt))
                imgTag.MergeAttribute("alt", imageAlt);

            string imageHtmlString = imgTag.ToString(TagRenderMode.SelfClosing);

            TagBuilder tag = new TagBuilder("a");
            tag.InnerHtml = imageHtmlString;

            if(!string.IsNullOrEmpty(linkId))
                tag.Attributes.Add("id", linkId);

            if(!string.IsNullOrEmpty(className))
                tag.AddCssClass(className);

            tag.Attributes.Add("href", targetUrl);

            return new MvcHtmlString(tag.ToString());
        }

        /// <summary>
        /// JavaScriptStringEncode escapes quotes, backslashes and control characters without adding
        /// surrounding quotes, so the view must supply them; Raw keeps Razor from HTML-encoding the
        /// result.
        /// </summary>
        public static IHtmlString JsString<TModel>(this HtmlHelper<TModel> html, string s)
        {
            return html.Raw(HttpUtility.JavaScriptStringEncode(s));
        }
    }
}
