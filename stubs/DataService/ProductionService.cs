// Stand-in for the Production data service: a few productions seeded for each season of the master-data stand-in.
using System.Linq;
using Jalbeno.WCF.ProductionService.Contracts.DataContracts;
using Jalbeno.WCF.ProductionService.Contracts.ServiceContracts;

namespace DataService
{
    public class ProductionService : IProductionService
    {
        private static readonly string[][] Titles =
        {
            new[] { "The Magic Flute", "Swan Lake" },
            new[] { "Carmen", "Faust", "The Nutcracker" },
            new[] { "Tosca", "Giselle" }
        };

        /// <summary>Each production with the id of its season.</summary>
        public static readonly (int SeasonId, Production Production)[] Productions = MasterDataService.Seasons
            .SelectMany((season, s) => Titles[s].Select((title, t) =>
                (season.SeasonId, new Production { ProductionId = season.SeasonId * 10 + t + 1, Title = title })))
            .ToArray();

        public GetProductionsResponse GetProductions(GetProductionsRequest request)
        {
            Caller.User();
            var seasons = request?.Seasons ?? new int[0];
            return new GetProductionsResponse
            {
                Productions = Productions.Where(p => seasons.Contains(p.SeasonId)).Select(p => p.Production).ToArray()
            };
        }
    }
}
