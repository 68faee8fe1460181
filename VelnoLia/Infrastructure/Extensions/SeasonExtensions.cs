/*
 * Turns seasons into drop-down entries that show each season's name and post its SeasonId as text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Jalbeno.WCF.Common.Contracts.DataContracts;

namespace VelnoLia.Infrastructure.Extensions
{
    public static class SeasonExtensions
    {
        public static List<SelectListItem> ToSelectListItemList(this IEnumerable<Season> seasons)
        {
            return seasons.Select(s => new SelectListItem { Text = s.Name, Value = s.SeasonId.ToString() }).ToList();
        }
    }
}
