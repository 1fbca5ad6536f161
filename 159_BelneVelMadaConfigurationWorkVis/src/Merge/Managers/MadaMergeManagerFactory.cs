/*
 * Supplies the list of merge managers, creating them lazily on the first call and returning the
 * same cached list afterwards. Managers that need resources receive the common resource service
 * passed to the constructor.
 */
using System;
using System.Collections.Generic;
using Syritia.Components;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class MadaMergeManagerFactory : IMadaMergeManagerFactory
    {
        private readonly ICommonResourceService2 commonResourceService;
        private readonly List<IMadaMergeManager> managers = new List<IMadaMergeManager>();

        public MadaMergeManagerFactory([NotNull] ICommonResourceService2 commonResourceService)
        {
            if (commonResourceService == null)
                throw new ArgumentNullException(nameof(commonResourceService));

            this.commonResourceService = commonResourceService;
        }

        public IList<IMadaMergeManager> GetManagers()
        {
            // The list is filled only while it is empty. Because the returned list is the field
            // itself, changes made by a caller persist into later calls.
            if (this.managers.Count == 0)
            {
                // Adds eight managers in this order, which is the order callers see when iterating
                // the list.
                this.managers.Add(new SoftwareBoundsMergeManager());
                this.managers.Add(new WarmupParametersManager(this.commonResourceService));
                this.managers.Add(new AxisWorkspacesMergeManager(this.commonResourceService));
                this.managers.Add(new HomePositionsMergeManager(this.commonResourceService));
                this.managers.Add(new ToolBaseMergeManager());
                this.managers.Add(new MachineTransformationMergeManager());
                this.managers.Add(new OtherParametersMergeManager());
                this.managers.Add(new SystemMachineDataMergeManager());
            }

            return this.managers;
        }
    }
}
