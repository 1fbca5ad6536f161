using System.Collections.Generic;
using System.ServiceModel;

namespace BelneVel.Contracts.Settings
{
    /// <summary>
    /// Settings is null unless assigned. Keys are unique because this is a Dictionary.
    /// </summary>
    [MessageContract]
    public class SetRequest
    {
        /// <summary>
        /// All settings to be set (path is key, value is value ;-)
        /// </summary>
        [MessageBodyMember]
        public Dictionary<string,string> Settings
        {
            get;
            set;
        }
    }
}
