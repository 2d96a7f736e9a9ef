/*
 * Exposes the accounting operations as a WCF service. Each XML-taking method parses the string,
 * validates it against a fixed schema from Constants, and only then passes the XDocument to
 * Facade.Instance, returning its report unchanged. Rejected input yields a prebuilt failure report
 * with id -1 and reason "Invalid document".
 */
using System;
using System.ServiceModel;
using BusinessLogic;
using BusinessLogic.Dto;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Common;

namespace Services
{
    /// <summary>
    /// AddressFilterMode.Any makes the endpoint accept messages whatever their To address, rather
    /// than only those matching the endpoint address.
    /// </summary>
    [ServiceBehavior(
        Namespace = Constants.SoldevoNamespace,
        AddressFilterMode = AddressFilterMode.Any)]
    public class AccountingServices : IAccountingServices
    {
        public int GetNextOrderNumber()
        {
            return Facade.Instance.GetNextOrderNumber();
        }

        public StandingReport IsStandingValid(string orderXml)
        {
            // Default failure reply, returned on every rejection path so callers get a report
            // instead of a fault; -1 means no customer was identified.
            var result = new StandingReport
            {
                BadStandingReason = "Invalid document",
                CustomerId = -1,
                IsStandingValid = false,
            };

            if (String.IsNullOrEmpty(orderXml))
            {
                return result;
            }

            try
            {
                var doc = XDocument.Parse(orderXml);

                var error = false;
                var errorText = "";
                // Passing true attaches schema info to the nodes, which the SchemaElement check
                // needs; the handler flags every event, warnings included, so nothing is thrown.
                doc.Validate(Constants.AccountingOrderSchema,
                    (o, e) =>
                        {
                            error = true;
                            errorText = e.Message;
                        },
                    true);

                // A null SchemaElement means the root matched no declaration in the schema, so a
                // well-formed document of another type is still rejected.
                if (error || doc.Root.GetSchemaInfo().SchemaElement == null)
                {
                    return result;
                }

                return Facade.Instance.IsStandingValid(doc);
            }
            catch (XmlException)
            {
                // Only malformed XML from XDocument.Parse ends here; exceptions from the facade
                // are not caught.
                return result;
            }
        }

        public CustomerUpdateReport UpdateCustomer(string customerXml)
        {
            var result = new CustomerUpdateReport
            {
                CustomerId = -1,
                ErrorReason = "Invalid document",
                IsSuccesfull = false
            };

            if (String.IsNullOrEmpty(customerXml))
            {
                return result;
            }

            try
            {
                var doc = XDocument.Parse(customerXml);

                var error = false;
                var errorText = "";
                doc.Validate(Constants.AccountingCustomerSchema,
                    (o, e) =>
                    {
                        error = true;
                        errorText = e.Message;
                    },
                    true);

                if (error || doc.Root.GetSchemaInfo().SchemaElement == null)
                {
                    return result;
                }

                return Facade.Instance.UpdateCustomer(doc);
            }
            catch (XmlException)
            {
                return result;
            }
        }

        public ShipOrderReport OrderShipped(string orderXml)
        {
            var result = new ShipOrderReport
            {
                OrderId = -1,
                ErrorReason = "Invalid document",
                IsSuccesfull = false
            };

            if (String.IsNullOrEmpty(orderXml))
            {
                return result;
            }

            try
            {
                var doc = XDocument.Parse(orderXml);

                var error = false;
                var errorText = "";
                // Shipped orders are checked against the same order schema as IsStandingValid,
                // then handed to the facade.
                doc.Validate(Constants.AccountingOrderSchema,
                    (o, e) =>
                    {
                        error = true;
                        errorText = e.Message;
                    },
                    true);

                if (error || doc.Root.GetSchemaInfo().SchemaElement == null)
                {
                    return result;
                }

                return Facade.Instance.OrderShipped(doc);
            }
            catch (XmlException)
            {
                return result;
            }
        }
    }
}
