using System.ServiceModel;

namespace BelneVel.Contracts.Security
{
    /// <exclude/>
    [MessageContract]
    public class GetRolesRequest
    {
        /// <exclude/>
        [MessageHeader(MustUnderstand = true)]
        public string OperationName { get; set; }

        /// <exclude/>
        [MessageHeader(MustUnderstand = true)]
        public string ServiceName { get; set; }
    }

    /// <exclude/>
    [MessageContract]
    public class GetRolesResult
    {
        /// <exclude/>
        [MessageHeader]
        public string[] Roles { get; set; }

        /// <exclude/>
        [MessageHeader]
        public string DefaultRole { get; set; }
    }
}
