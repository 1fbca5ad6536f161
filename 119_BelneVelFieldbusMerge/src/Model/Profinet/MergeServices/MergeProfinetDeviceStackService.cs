/*
 * Merges the Profinet device-stack configuration between a source and a target DTM, and their
 * signals too when a signal merger is supplied. Variable names come from the properties of
 * IProfinetConfigParameters through a PropertiesNameLocalizer, and the base
 * MergeProfinetVariablesService uses them with GetVariableText. Comparison, transport and
 * difference listing each run the base variable logic first and then the signal merger. Remove
 * does not transfer anything; it only switches the device stack off on the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.Profinet;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;



namespace BelneVel.FieldbusMerge.Model.Profinet.MergeServices
{
    internal class MergeProfinetDeviceStackService : MergeProfinetVariablesService
    {
        /// <summary>
        /// May be null; HasSameInformation and GetDetailedDifferencesInformation then skip signals.
        /// </summary>
        private readonly IFieldBusSignalMerger signalMerger;
        private readonly PropertiesNameLocalizer variableNameLocalizer;

        /// <inheritdoc />
        public MergeProfinetDeviceStackService(IFieldBusSignalMerger signalMerger)
        {
            this.signalMerger = signalMerger;
            // The filter accepts every property, so all properties of IProfinetConfigParameters
            // become variable names.
            variableNameLocalizer = new PropertiesNameLocalizer(new ResourceCollector(), 
                typeof(IProfinetConfigParameters),
                x => true);
        }


        protected override Func<string, string, string> GetFormatedText => GetVariableText;

        protected override IEnumerable<string> VariableNames => this.variableNameLocalizer.PropertyNames;


        /// <inheritdoc />
        public override bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            if (!base.HasSameInformation(source, target))
                return false;

            // A null merger counts the signals as equal, so the result then rests on the variables
            // alone.
            return signalMerger==null|| signalMerger.HasSameSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy);
        }

       

        /// <inheritdoc />
        public override bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // Remove writes "False" to the UseDeviceStack variable and saves the target. It
            // returns false without saving when that variable is not found.
            if (action == MergeAction.Remove)
            {
                //only change one value UseDeviceStack
                var option = MergeProfinetHelpers.FindElement(target.GetDtmVariables(),
                    ProfinetDeviceHelper.UseDeviceStackDtmVariableName);
                if (option != null)//should never be null
                { 
                    option.Value.Variant.StringData.string_1 = "False";
                    Logger.AddInfo("SwitchOffDeviceStack");
                    return target.Save();
                }

                return false;
            }            

            // Variables are transferred first, then signals. The non-short-circuit & below runs
            // the signal transfer even when the variable transfer failed, and the result is true
            // only if both succeed.
            var bS = base.TransportInformation(action, source, target);

            var b = this.signalMerger.TransferSignal(source as IDtmTreeNodeProxy, target as IDtmTreeNodeProxy);

            return bS & b;
        }

        private  string GetVariableText(string name, string value)
        {
            // For a known name, the result combines the localized name and the value. An unknown
            // name is returned as is, and the value is dropped.
            if (variableNameLocalizer.TryGetValue(name, out string namePart))
            {
                return DifferenceHelpers.GetFormatedNameValueText(namePart, value);
            }

            return name; 
        }

        /// <inheritdoc />
        public override IEnumerable<IDifferenceInformation> GetDetailedDifferencesInformation(Predicate<DifferenceInformationType> filter, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            foreach (var diff in base.GetDetailedDifferencesInformation(filter, source, target))
            {
                yield return diff;
            }

            if (this.signalMerger != null)
            {
                // Both trailing predicates accept everything. ToList evaluates the differences
                // once, so Any and the DifferenceInformation below share the same list.
                var signalsInfo = signalMerger.GetSignalDifferences(filter,
                                  source as IDtmTreeNodeProxy,
                                  target as IDtmTreeNodeProxy,
                                  x => true,
                                  x => true
                                  ).ToList();
                // All signal differences are grouped under one DifferenceInformation of type
                // Other, and nothing is added when there are none.
                if (signalsInfo.Any())
                    yield return new DifferenceInformation(Resources.DiffResultSignals, signalsInfo, DifferenceInformationType.Other);
            }
        }

    }
}
