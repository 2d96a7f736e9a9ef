/*
 * Declares the WCF service contract named AccountingServices in the shared Constants namespace,
 * with four operations implemented by AccountingServices; XML documents travel as plain strings.
 */
using System.ServiceModel;
using BusinessLogic.Dto;

namespace Services
{
    [ServiceContract(Namespace = Common.Constants.SoldevoNamespace, Name = "AccountingServices")]
    public interface IAccountingServices
    {
        [OperationContract]
        int GetNextOrderNumber();
        
        [OperationContract]
        StandingReport IsStandingValid(string orderXml);

        [OperationContract]
        CustomerUpdateReport UpdateCustomer(string customerXml);

        [OperationContract]
        ShipOrderReport OrderShipped(string orderXml);
    }
}
