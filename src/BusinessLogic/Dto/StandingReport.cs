/*
 * Data contract that answers a credit standing check with the customer id, whether standing is
 * valid, and the reason when it is not.
 */
using System.Runtime.Serialization;

namespace BusinessLogic.Dto
{
    [DataContract(Namespace = Common.Constants.SoldevoNamespace)]
    public class StandingReport
    {
        [DataMember]
        public int CustomerId { get; set; }

        [DataMember]
        public bool IsStandingValid { get; set; }

        [DataMember]
        public string BadStandingReason { get; set; }
    }
}
