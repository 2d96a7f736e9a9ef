/*
 * Holds the accounting XML namespace and the compiled order and customer schema sets, each loaded
 * from an embedded resource of this assembly when the class is first used.
 */
using System.Xml;
using System.Xml.Schema;

namespace Common
{
    public static class Constants
    {
        public const string SoldevoNamespace = "urn:soldevo:accounting";

        public static readonly XmlSchemaSet AccountingOrderSchema = LoadSchema("AccountingOrder.xsd");

        public static readonly XmlSchemaSet AccountingCustomerSchema = LoadSchema("AccountingCustomer.xsd");

        private static XmlSchemaSet LoadSchema(string resourceName)
        {
            var schemas = new XmlSchemaSet();
            schemas.Add(SoldevoNamespace, XmlReader.Create(typeof(Constants).Assembly.GetManifestResourceStream(resourceName)));
            schemas.Compile();
            return schemas;
        }
    }
}
