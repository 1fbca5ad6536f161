/*
 * Compares the DTM variable sets of a source and a target EtherCAT configuration and, when they
 * differ, queues a transfer of the source set into the transfer pipeline. Execute gives a yes/no
 * answer from a whole-object comparison after controller information has been removed from both
 * sides. GetDetailChanges instead matches variables by name and builds one grouped list of added,
 * changed and removed entries. Both checks are held as lambdas that read target.DtmVariables when
 * they are invoked, not when the comparer is built.
 */
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
    internal class DtmVariablesComparer : IDetailedComparison<bool>
    {
        private readonly Func<bool> dtmVariableCompare;
        private readonly Func<IEnumerable<IDifferenceInformation>> dtmVariableDetailCompare;
        private readonly Action<DtmVariables> removeControllerInfo;
        private readonly DtmVariables sourceDtmVariables;
        private readonly IPipeline<IEtherCatConfig> transferPipe;

        public DtmVariablesComparer(IEtherCatConfig source, IEtherCatConfig target, IPipeline<IEtherCatConfig> transferPipeline)
        {
            sourceDtmVariables = source.DtmVariables;
            transferPipe = transferPipeline;
            removeControllerInfo = new ControllerInformation().RemoveControllerInfo;
            dtmVariableCompare = () => EqualsDtmVariables(sourceDtmVariables, target.DtmVariables);
            dtmVariableDetailCompare = () => DtmVariablesDateilCompare(sourceDtmVariables, target.DtmVariables);
        }

        /// <summary>
        /// Returns the incoming flag unchanged when the sets are equal, so a false from an earlier
        /// step is kept. On any difference it registers a DtmVariablesTransfer carrying the source
        /// set and returns false whatever the input was.
        /// </summary>
        public bool Execute(bool input)
        {
            if (dtmVariableCompare())
            {
                return input;
            }

            transferPipe.Register(new DtmVariablesTransfer(sourceDtmVariables));
            return false;
        }


        public string Description => Resources.DtmVariablesComparerDescription;

        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            return dtmVariableDetailCompare();
        }

        /// <summary>
        /// Runs lazily as an iterator, so nothing is compared until the result is enumerated. A
        /// null source or target set counts as empty; for example, a null target reports every
        /// source variable as Added.
        /// </summary>
        private IEnumerable<IDifferenceInformation> DtmVariablesDateilCompare(DtmVariables source, DtmVariables target)
        {
            List<IDifferenceInformation> information = new List<IDifferenceInformation>();

            // Find added or changed Variables
            foreach (var variable in source?.DtmVariable ?? Enumerable.Empty<DtmVariable>())
            {
                var targetVariable = FindVariable(target, variable);
                if (targetVariable == null)
                {
                    // added
                    information.Add(new DifferenceInformation(GetVariableHeader(variable), GetVariableValue(variable), DifferenceInformationType.Added));
                    continue;
                }

                // Same name but a different Value: the entry receives the target's string value
                // first and the source's second.
                if (!HasSameValue(variable, targetVariable))
                {
                    // changed
                    information.Add(new DifferenceInformation(GetVariableHeader(variable), GetVariableValue(targetVariable), GetVariableValue(variable)));
                }
            }

            // Find removed Variables
            foreach (var variable in target?.DtmVariable ?? Enumerable.Empty<DtmVariable>())
            {
                var sourceVariable = FindVariable(source, variable);
                // Target variables with no name match in the source are reported Removed, carrying
                // the target's value.
                if (sourceVariable == null)
                {
                    // removed
                    information.Add(new DifferenceInformation(GetVariableHeader(variable), GetVariableValue(variable), DifferenceInformationType.Removed));
                }
            }

            // All per-variable entries are wrapped in one group headed by Description. With no
            // differences nothing is yielded, so the sequence is empty rather than holding an
            // empty group.
            if (information.Any())
            {
                yield return new DifferenceInformation(Description, information);
            }
        }

        /// <summary>
        /// Two null sets are equal and exactly one null set is unequal. Otherwise controller
        /// information is stripped from both objects through the ControllerInformation delegate
        /// before the == comparison, so that information plays no part in the result.
        /// </summary>
        private bool EqualsDtmVariables(DtmVariables source, DtmVariables target)
        {
            if (source == null && target == null)
            {
                return true;
            }

            if (source == null || target == null)
            {
                return false;
            }

            removeControllerInfo(target);
            removeControllerInfo(source);
            return source == target;
        }

        private DtmVariable FindVariable(DtmVariables list, DtmVariable variable)
        {
            // Matching is by exact, case-sensitive name, and the first match wins when names
            // repeat. A null set yields null, which the callers read as not present.
            return list?.DtmVariable.FirstOrDefault(x => string.Equals(x.name, variable.name));
        }

        private string GetVariableHeader(DtmVariable sourceVariable)
        {
            return sourceVariable.name;
        }

        private string GetVariableValue(DtmVariable sourceVariable)
        {
            // Reads the string payload of the variable's variant value; this text is what the
            // difference entries show.
            return sourceVariable.Value.Variant.StringData.@string;
        }

        private bool HasSameValue(DtmVariable sourceVariable, DtmVariable targetVariable)
        {
            // Compares the whole Value object, not only the string that GetVariableValue shows.
            return sourceVariable.Value.Equals(targetVariable.Value);
        }
    }
}
