/*
 * Names a set of target connections; entries built while listing the targets folder carry only the
 * name, with TargetInfos left null.
 */
namespace BelneVel.UpdateManager.Persistence.Data
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Update.ClientUtils.RolloutManagement;

    [ExcludeFromCodeCoverage]
    internal class UpdateTargets : IUpdateTargets
    {
        public string Name { get; set; }

        public ICollection<TargetConnectionInfo> TargetInfos { get; set; }
    }
}
