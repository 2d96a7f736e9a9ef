/*
 * Exercises the accounting service both directly and through a live HTTP host, building customer
 * and order XML by hand in the accounting namespace. The scenarios cover credit arithmetic,
 * unknown customers, repeated shipping, concurrent order numbering and the replies given for
 * invalid documents.
 */
using System.Linq;
using System.Net;
using System.ServiceModel;
using Services;
using Xunit;

namespace Tests
{
    public class AccountingServicesTests
    {
        private readonly AccountingServices service = new AccountingServices();

        private static string Customer(int id, int creditLimit)
        {
            return $"<Customer xmlns='urn:soldevo:accounting'><Id>{id}</Id><CreditLimit>{creditLimit}</CreditLimit></Customer>";
        }

        private static string Order(int id, int customerId, int total)
        {
            return $"<Order xmlns='urn:soldevo:accounting'><Id>{id}</Id><CustomerId>{customerId}</CustomerId><Total>{total}</Total></Order>";
        }

        [Fact]
        public void StartServesWsdlAndOperationsOverHttp()
        {
            var address = "http://localhost:8734/AccountingServices";
            using (Program.Start(address))
            {
                // The WSDL, served by the HTTP GET metadata behavior, must name the service.
                Assert.Contains(":AccountingServices\"", new WebClient().DownloadString(address + "?wsdl"));
                var client = new ChannelFactory<IAccountingServices>(new BasicHttpBinding(), address).CreateChannel();
                var order = Order(client.GetNextOrderNumber(), 1, 60);

                client.UpdateCustomer(Customer(1, 100));
                // With limit 100 and balance 0, a total of 60 is valid; after shipping the balance
                // is 60, so the same order makes 120 and exceeds the limit.
                Assert.True(client.IsStandingValid(order).IsStandingValid);
                client.OrderShipped(order);
                Assert.Equal("Credit limit exceeded", client.IsStandingValid(order).BadStandingReason);
            }
        }

        [Fact]
        public void GetNextOrderNumberIsNewOnEveryConcurrentCall()
        {
            // Parallel LINQ makes the 100 calls from several threads when Distinct enumerates; any
            // repeated number would drop the count below 100.
            var numbers = Enumerable.Range(0, 100).AsParallel().Select(i => service.GetNextOrderNumber());

            Assert.Equal(100, numbers.Distinct().Count());
        }

        [Fact]
        public void LedgerRefusesUnknownCustomerAndSecondShipping()
        {
            var order = Order(service.GetNextOrderNumber(), 2, 60);
            // Customer 2 is not registered yet, so both the check and the shipment are refused and
            // the order stays unshipped.
            Assert.Equal("Unknown customer", service.IsStandingValid(order).BadStandingReason);
            Assert.Equal("Unknown customer", service.OrderShipped(order).ErrorReason);

            service.UpdateCustomer(Customer(2, 100));
            service.OrderShipped(order);
            Assert.Equal("Order already shipped", service.OrderShipped(order).ErrorReason);
            // Registering again keeps the balance of 60: 60 plus 40 equals the limit and passes,
            // while 60 plus 41 exceeds it; order id 0 is only checked, never shipped.
            service.UpdateCustomer(Customer(2, 100));
            Assert.True(service.IsStandingValid(Order(0, 2, 40)).IsStandingValid);
            Assert.False(service.IsStandingValid(Order(0, 2, 41)).IsStandingValid);
        }

        [Theory]
        [InlineData("<Order")]
        [InlineData("<Order xmlns='urn:soldevo:accounting'/>")]
        public void InvalidDocumentGetsTheDefaultReport(string document)
        {
            Assert.Equal(-1, service.IsStandingValid(document).CustomerId);
            Assert.Equal(-1, service.UpdateCustomer(document).CustomerId);
            Assert.Equal("Invalid document", service.OrderShipped(document).ErrorReason);
        }
    }
}
