/*
 * Keeps an in-memory ledger of each customer's credit limit and running balance of shipped totals,
 * plus the ids of shipped orders, reading every value from child elements of an XML root in the
 * accounting namespace. A customer must be registered through UpdateCustomer first; until then
 * standing checks and shipping report an unknown customer. Shipping adds the order total to the
 * balance that later standing checks compare against the limit.
 */
using System.Collections.Generic;
using System.Threading;
using System.Xml.Linq;
using BusinessLogic.Dto;
using Common;

namespace BusinessLogic
{
    public class Facade
    {
        public static readonly Facade Instance = new Facade();

        private readonly Dictionary<int, decimal> creditLimits = new Dictionary<int, decimal>();
        private readonly Dictionary<int, decimal> balances = new Dictionary<int, decimal>();
        /// <summary>
        /// Order ids are tracked globally rather than per customer.
        /// </summary>
        private readonly HashSet<int> shippedOrders = new HashSet<int>();
        private int lastOrderNumber;

        public int GetNextOrderNumber()
        {
            // Atomic increment outside the ledger lock; the first call returns 1 and concurrent
            // calls each get a distinct value.
            return Interlocked.Increment(ref lastOrderNumber);
        }

        public CustomerUpdateReport UpdateCustomer(XDocument doc)
        {
            var customerId = (int)Read(doc, "Id");
            // Locking balances also guards creditLimits and shippedOrders, so the collections
            // change together.
            lock (balances)
            {
                creditLimits[customerId] = Read(doc, "CreditLimit");
                // Re-registering a customer replaces only the limit and keeps the existing
                // balance; a new customer starts at 0.
                balances[customerId] = balances.ContainsKey(customerId) ? balances[customerId] : 0;
            }
            return new CustomerUpdateReport { CustomerId = customerId, IsSuccesfull = true };
        }

        public StandingReport IsStandingValid(XDocument doc)
        {
            var customerId = (int)Read(doc, "CustomerId");
            lock (balances)
            {
                // creditLimits needs no separate key check because UpdateCustomer fills both
                // dictionaries together. Reaching the limit exactly is allowed: balance 60, limit
                // 100, total 40 gives 100 and is valid, while total 41 gives 101 and is refused.
                var reason = !balances.ContainsKey(customerId) ? "Unknown customer"
                    : balances[customerId] + Read(doc, "Total") > creditLimits[customerId] ? "Credit limit exceeded"
                    : null;
                return new StandingReport { CustomerId = customerId, IsStandingValid = reason == null, BadStandingReason = reason };
            }
        }

        public ShipOrderReport OrderShipped(XDocument doc)
        {
            var customerId = (int)Read(doc, "CustomerId");
            var orderId = (int)Read(doc, "Id");
            lock (balances)
            {
                // Add runs only when the customer is known, so an order refused as unknown is not
                // recorded as shipped.
                var reason = !balances.ContainsKey(customerId) ? "Unknown customer"
                    : !shippedOrders.Add(orderId) ? "Order already shipped"
                    : null;
                if (reason == null)
                {
                    balances[customerId] += Read(doc, "Total");
                }
                return new ShipOrderReport { OrderId = orderId, IsSuccesfull = reason == null, ErrorReason = reason };
            }
        }

        private static decimal Read(XDocument doc, string name)
        {
            // The explicit decimal conversion throws when the element is missing or its text is
            // not a number; callers cast the result to int for ids.
            return (decimal)doc.Root.Element(XName.Get(name, Constants.SoldevoNamespace));
        }
    }
}
