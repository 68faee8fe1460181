// Stand-in for the System data service: version, encoding and database identifier; clearing the cache only writes a line.
using System;
using Jalbeno.WCF.SystemService.Contracts.DataContracts;
using Jalbeno.WCF.SystemService.Contracts.ServiceContracts;

namespace DataService
{
    public class SystemService : ISystemService
    {
        public const string DatabaseIdentifier = "stand-in-database-1";

        public GetServiceInfoResponse GetServiceInfo() => new GetServiceInfoResponse
        {
            ServiceVersion = typeof(SystemService).Assembly.GetName().Version.ToString(),
            Tag = "stand-in",
            MessageEncoding = ServiceMessageEncoding.Text,
            DatabaseIdentifier = DatabaseIdentifier
        };

        public void ClearCache() => Console.WriteLine($"{DateTime.Now:s} Cache cleared.");
    }
}
