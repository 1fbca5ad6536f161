using System.ServiceModel;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.Contracts.Settings
{
    /// <summary>
    /// Errors is null unless assigned, so check for both null and empty.
    /// </summary>
    [MessageContract]
    public class SetResponse
    {
        /// <summary>
        /// Errors occured when trying to set value
        /// </summary>
        [MessageBodyMember]
        public MessageInfo[] Errors
        {
            get;
            set;
        }
    }
}
