/*
 * Builds CSS for a FontStyleAndColor. The font part reuses FontStyleExtensions.GetCssString and
 * appends a color, while the background declaration is built on its own.
 */
using System.Drawing;
using Jalbeno.Framework.Extensions;
using Jalbeno.WCF.Common.Contracts.DataContracts;

namespace VelnoLia.Infrastructure
{
    public static class FontStyleWithColorExtensions
    {
        public static string GetFontCssString(this FontStyleAndColor fontStyleAndColor)
        {
            var css = FontStyleExtensions.GetCssString(fontStyleAndColor.FontStyle);

            // An empty fore color adds no color declaration, so only the style part is returned.
            if (!fontStyleAndColor.ForeColor.IsEmptyColor())
            {
                css = css.AddWithSpace($"color: {ColorTranslator.ToHtml(fontStyleAndColor.ForeColor)};");
            }

            return css;
        }

        public static string GetBackColorCssString(this FontStyleAndColor fontStyleAndColor)
        {
            // No back color gives an empty string rather than a declaration.
            if (fontStyleAndColor.BackColor.IsEmptyColor())
            {
                return string.Empty;
            }

            return $"background-color: {ColorTranslator.ToHtml(fontStyleAndColor.BackColor)};";
        }
    }
}
