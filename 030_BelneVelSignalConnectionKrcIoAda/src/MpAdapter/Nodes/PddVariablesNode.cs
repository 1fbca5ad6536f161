/*
 * Tree node listing the PDD-flagged variables of one resource. Refresh empties Signals and
 * Variables and refills both with an MpVariable for each resource variable that is PDD-flagged,
 * enabled and accepted by KrcVariablesMpVariablesAssistant.IsMpConnectable. GetVariable and
 * RemoveVariable find entries by Id. The node's logical name is the resource's with a "[PDD]"
 * suffix, and reads of Resource re-fetch the COM object when the held one is no longer valid.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Linq;
    using System.Runtime.InteropServices;
    using SYRITIALib;

    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.KrcIoAdapter.Assistants;

    internal sealed class PddVariablesNode : MpNodeBase
    {
        private const string globalVariablesIconName = "GlobalVariables@MPAdapterResources";

        private Resource resource;

        public PddVariablesNode(MpNodeBase parent, Resource resource)
            : base(parent.Owner, parent, GetLogicalNameForResource(resource))
        {
            this.resource = resource;
            Refresh();
        }

        public override string DisplayName
        {
            get
            {
                return ResourceService.GetString("MPAdapter.MultiprogProject.PddVariablesNodeName");
            }
        }

        public override string IconName
        {
            get
            {
                return globalVariablesIconName;
            }
        }

        /// <summary>
        /// Refresh reads variables through this property rather than the field, so the validity
        /// check runs before each rebuild.
        /// </summary>
        public Resource Resource
        {
            get
            {
                if (!resource.IsMpObjectValid())
                {
                    resource = (Resource)GetMpObjectByFullName(LogicalName);
                }
                return resource;
            }
        }

        public override bool SupportVariables
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Example: a resource with LogicalName "R1" gives "R1[PDD]", which differs from the
        /// resource's own LogicalName.
        /// </summary>
        public static string GetLogicalNameForResource(Resource resource)
        {
            return resource.LogicalName + "[PDD]";
        }

        public override void Refresh()
        {
            Signals.Clear();
            Variables.Clear();

            // There are two filters: first the COM variable's own PDD and Disabled flags, then the
            // wrapped MpVariable's Disabled flag and the connectability check. Only variables
            // passing both go into both lists.
            foreach (Variable @var in Resource.Variables)
            {
                if (@var.PDD && !@var.Disabled)
                {
                    var variable = new MpVariable(this, @var);

                    if (!variable.Disabled && KrcVariablesMpVariablesAssistant.IsMpConnectable(variable))
                    {
                        Signals.Add(variable);
                        Variables.Add(variable);
                    }
                }
            }
        }

        /// <summary>
        /// There is nothing to cancel, since this node creates no child nodes, only variables.
        /// </summary>
        public override void CancelLoading()
        {
        }

        public IMpVariable GetVariable(Variable var)
        {
            // Matches on Id and returns the first match, or null when no entry has that Id. The
            // cast holds because Refresh adds only MpVariable objects.
            return Signals.Cast<MpVariable>().FirstOrDefault(v => v.Id == var.Id);
        }

        /// <summary>
        /// Removes the matching entry from both Signals and Variables and returns it. When nothing
        /// matches, it returns null and changes nothing.
        /// </summary>
        public IMpVariable RemoveVariable(Variable variable)
        {
            var mpVariable = (MpVariable)GetVariable(variable);
            if (mpVariable != null)
            {
                Signals.Remove(mpVariable);
                Variables.Remove(mpVariable);
            }
            return mpVariable;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Marshal.ReleaseComObject(resource);
        }
    }
}
