// Stand-in for the maker's framework library (Jalbeno.Framework.Extensions, .Tools, .Localization): the helpers the project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Jalbeno.Framework.Extensions
{
    public static class FrameworkExtensions
    {
        public static bool IsFlaggedWith(this Enum value, Enum flag) => value.HasFlag(flag);

        public static string AddWithSpace(this string text, string addition) =>
            string.IsNullOrEmpty(text) ? addition : text + " " + addition;

        public static string AddWithBrackets(this string text, string addition) =>
            string.IsNullOrEmpty(addition) ? text : $"{text} ({addition})";

        public static bool IsEmptyColor(this Color color) => color.IsEmpty || color.A == 0;
    }
}

namespace Jalbeno.Framework.Localization
{
    /// <summary>Converts an enum value to the name of its [Display] attribute, else to its own name.</summary>
    public class LocalizedDisplayNameEnumConverter : EnumConverter
    {
        public LocalizedDisplayNameEnumConverter(Type type) : base(type) { }

        public static string GetDisplayName(Enum value)
        {
            var display = value.GetType().GetField(value.ToString())?.GetCustomAttributes(typeof(DisplayAttribute), false).OfType<DisplayAttribute>().FirstOrDefault();
            return display?.GetName() ?? value.ToString();
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum enumValue)
            {
                return GetDisplayName(enumValue);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

namespace Jalbeno.Framework.Tools
{
    public static class ts_DateTime
    {
        /// <summary>The given day, or the latest day before it, that falls on the weekday.</summary>
        public static DateTime GetLastWeekday(this DateTime date, DayOfWeek weekday) =>
            date.Date.AddDays(-(((int)date.DayOfWeek - (int)weekday + 7) % 7));

        /// <summary>The given day, or the first day after it, that falls on the weekday.</summary>
        public static DateTime GetNextWeekday(this DateTime date, DayOfWeek weekday) =>
            date.Date.AddDays(((int)weekday - (int)date.DayOfWeek + 7) % 7);
    }

    public static class ts_Tools
    {
        /// <summary>Pairs each value with its localized display name.</summary>
        public static List<KeyValuePair<T, string>> GetLocalizedEnumValues<T>(params T[] values) where T : Enum =>
            values.Select(v => new KeyValuePair<T, string>(v, Localization.LocalizedDisplayNameEnumConverter.GetDisplayName(v))).ToList();
    }

    public static class ts_FileTools
    {
        public static string GetSafeFileName(string name) =>
            new string(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == '\\' ? '_' : c).ToArray());
    }
}
