// Stand-in for the data services: one program that hosts every service the web application calls, on data it seeds itself.
// Each class here that implements a [ServiceContract] interface is served at <base address>/<name without the leading I>.svc.
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;

namespace DataService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var baseAddress = (args.Length > 0 ? args[0] : "http://localhost:9999").TrimEnd('/');
            var services = typeof(Program).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.GetInterfaces().Any(i => i.IsDefined(typeof(ServiceContractAttribute), false)));
            foreach (var service in services)
            {
                var contract = service.GetInterfaces().First(i => i.IsDefined(typeof(ServiceContractAttribute), false));
                var host = new ServiceHost(service);
                var binding = new BasicHttpBinding
                {
                    MaxReceivedMessageSize = int.MaxValue,
                    MaxBufferSize = int.MaxValue,
                    ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max
                };
                host.AddServiceEndpoint(contract, binding, $"{baseAddress}/{contract.Name.Substring(1)}.svc");
                host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
                host.Open();
                Console.WriteLine($"Serving {contract.Name} at {baseAddress}/{contract.Name.Substring(1)}.svc");
            }

            Console.WriteLine("Data service stand-in started.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
