/*
 * Hosts the accounting service over SOAP with a basic HTTP binding and publishes WSDL through HTTP
 * GET. Main uses the first argument as the address, or a local default, and serves until a line is
 * read.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Services
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var address = args.Length > 0 ? args[0] : "http://localhost:8080/AccountingServices";
            using (Start(address))
            {
                Console.WriteLine("Listening on " + address);
                Console.ReadLine();
            }
        }

        /// <summary>
        /// The caller owns the opened host and must dispose it to close it; the empty relative
        /// address places the endpoint at the base address.
        /// </summary>
        public static ServiceHost Start(string address)
        {
            var host = new ServiceHost(typeof(AccountingServices), new Uri(address));
            host.AddServiceEndpoint(typeof(IAccountingServices), new BasicHttpBinding(), "");
            host.Description.Behaviors.Add(new ServiceMetadataBehavior { HttpGetEnabled = true });
            host.Open();
            return host;
        }
    }
}
