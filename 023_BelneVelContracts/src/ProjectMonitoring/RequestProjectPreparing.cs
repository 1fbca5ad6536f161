/*
 * WCF message that asks for a project to be prepared. It carries the ProjectInfo, a list of
 * planned modifications with a flag saying whether they are included, a keep-alive interval, and
 * flags that allow overwriting the active project or an existing one.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BelneVel.Contracts.Deployment;

namespace BelneVel.Contracts.ProjectMonitoring
{
    [MessageContract]
    public class RequestProjectPreparing
    {
        [MessageBodyMember]
        public ProjectInfo ProjectInfo { get; set; }

        [MessageBodyMember]
        public IList<ModificationBase> PlannedModifications { get; set; }

        [MessageBodyMember]
        public int KeepAliveInterval { get; set; }

        [MessageBodyMember]
        public bool OverwriteActiveProject { get; set; }

        [MessageBodyMember]
        public bool OverwriteExistingProject { get; set; }

        [MessageBodyMember]
        public bool PlannedModificationsIncluded { get; set; }
    }
}
