using System.ServiceModel;

namespace BelneVel.Contracts.Settings
{
    /// <summary>
    /// Paths is null unless assigned. Each entry names one setting.
    /// </summary>
    [MessageContract]
    public class GetRequest 
    {
        /// <summary>
        /// Paths of its settings to be determined
        /// </summary>
        [MessageBodyMember]
        public string[] Paths
        {
            get;
            set;
        }
    }
}
