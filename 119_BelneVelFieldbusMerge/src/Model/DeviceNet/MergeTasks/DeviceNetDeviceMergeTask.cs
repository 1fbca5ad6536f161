/*
 * Applies one merge action to a DeviceNet slave device. ExecuteMerge hands back a delegate, and
 * only invoking that delegate does the work. A sync copies the whole configuration from the source
 * DTM's encapsulation to the target's. Add and delete are passed to the base class's AddExecute
 * and DeleteExecute.
 */
using System;

using Syritia.Fdt.Container;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using Interop.LandaliaDeviceNetInterfaces;
using BelneVel.Merge;
using BelneVel.FieldbusMerge.Interfaces;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeTasks
{
    /// <summary>
    /// Called to apply a <see cref="MergeAction"/> qualified changes,
    /// occured between <see cref="Source"/> and <see cref="Target"/> implementation
    /// of <see cref="IDtmTreeNodeProxy"/> merge node.
    /// See <see cref="DtmMergeActionTask"/>.
    /// </summary>
    internal class DeviceNetDeviceMergeTask : DtmMergeActionTask
    {
        public DeviceNetDeviceMergeTask(
            IFieldBusSignalMerger signalMerger,
            MergeAction mergeAction,
            IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source) :
            base(
                signalMerger,
                mergeAction,
                target,
                source)
        {
            return;
        }

        public override Action ExecuteMerge()
        {
            // The lambda reads MergeAction when it is invoked, not when ExecuteMerge is called.
            return () => 
                {
                    TransportInformation(MergeAction); 
                };
        }
        
        private void TransportInformation(MergeAction action)
        {
            switch (action)
            {
                // Copies the whole configuration XML from source to target through the LANDALIA
                // configuration interface.
                case MergeAction.SyncDfToFdt:
                    var etherCatEncapsulationWithSource = Source.GetEncapsulation() as ILandaliaConfigurationManagement;
                    var etherCatEncapsulationWithTarget = Target.GetEncapsulation() as ILandaliaConfigurationManagement;

                    // If either encapsulation lacks the configuration interface, the sync ends
                    // with no change and no error.
                    if ( etherCatEncapsulationWithSource == null|| etherCatEncapsulationWithTarget == null)
                    {
                        return;
                    }

                    string configXml;
                    etherCatEncapsulationWithSource.GetConfig(out configXml);
                    string diagnosticMessages;
                    // The boolean result and the diagnostic messages from SetConfig are not
                    // inspected here.
                    etherCatEncapsulationWithTarget.SetConfig(configXml, out diagnosticMessages);
                    break;

                case MergeAction.Add:
                    AddExecute();
                    break;

                case MergeAction.Delete:
                    DeleteExecute();
                    break;

                case MergeAction.CheckPreconditions:
                    // CheckPreconditions does nothing when the delegate runs.
                    break;

                default:
                    // An unknown action throws only when the returned delegate is invoked.
                    throw new ArgumentOutOfRangeException("action", action, null);
            }
        }
    }
}
