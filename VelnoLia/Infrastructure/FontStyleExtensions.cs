/*
 * Turns a System.Drawing FontStyle flag set into a string of inline CSS declarations, joined
 * through AddWithSpace.
 */
using System.Drawing;
using Jalbeno.Framework.Extensions;

namespace VelnoLia.Infrastructure
{
    public static class FontStyleExtensions
    {
        public static string GetCssString(this FontStyle fontStyle)
        {
            // Style and weight are always written, so the result is never empty. A text-decoration
            // is added only when underline or strikeout is set.
            var css = string.Empty;

            if (fontStyle.IsFlaggedWith(FontStyle.Italic))
            {
                css = css.AddWithSpace("font-style: italic;");
            }
            else
            {
                css = css.AddWithSpace("font-style: normal;");
            }

            if (fontStyle.IsFlaggedWith(FontStyle.Bold))
            {
                css = css.AddWithSpace("font-weight: bold;");
            }
            else
            {
                css = css.AddWithSpace("font-weight: normal;");
            }

            // Both flags are tested first because a single text-decoration declaration must carry
            // both values. For example, Bold|Underline|Strikeout yields normal style, bold weight
            // and "underline line-through".
            if (fontStyle.IsFlaggedWith(FontStyle.Underline) && fontStyle.IsFlaggedWith(FontStyle.Strikeout))
            {
                css = css.AddWithSpace("text-decoration: underline line-through;");
            }
            else if (fontStyle.IsFlaggedWith(FontStyle.Underline))
            {
                css = css.AddWithSpace("text-decoration: underline;");
            }
            else if (fontStyle.IsFlaggedWith(FontStyle.Strikeout))
            {
                css = css.AddWithSpace("text-decoration: line-through;");
            }

            return css;
        }
    }
}
