using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Contracts.Settings
{
    /// <summary>
    /// Settings is null unless the sender assigns it. No empty map is created.
    /// </summary>
    [MessageContract]
    public class GetResponse
    {
        /// <summary>
        /// All requested settings (path is key, value is value ;-)
        /// </summary>
        [MessageBodyMember]
        public IDictionary<string, string> Settings
        {
            get;
            set;
        }
    }
}
