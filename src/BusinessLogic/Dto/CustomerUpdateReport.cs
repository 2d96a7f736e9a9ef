/*
 * Data contract returned after a customer update, carrying the customer id, a success flag and a
 * text reason for failure.
 */
using System.Runtime.Serialization;

namespace BusinessLogic.Dto
{
    [DataContract(Namespace = Common.Constants.SoldevoNamespace)]
    public class CustomerUpdateReport
    {
        [DataMember]
        public int CustomerId { get; set; }

        [DataMember]
        public bool IsSuccesfull { get; set; }

        [DataMember]
        public string ErrorReason { get; set; }
    }
}
