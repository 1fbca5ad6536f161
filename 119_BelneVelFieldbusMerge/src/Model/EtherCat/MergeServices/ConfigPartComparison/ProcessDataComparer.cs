/*
 * Compares the process-data layout of the source and target user-defined buses. The parts compared
 * are FMMUs, sync managers, Su entries and the mailbox, plus the Rx and Tx PDO lists unless the
 * target is a coupled master. The constructor builds a list of comparison lambdas that Execute and
 * HasChanges walk in order, stopping at the first mismatch, and on a mismatch Execute registers a
 * ProcessDataTransfer of the whole source config. Detail entries come from the toolkit's process
 * data objects instead, paired by position, and report sync-manager changes and added or removed
 * PDOs.
 */
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Interfaces.EtherCat.ProcessDataObjects;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
    internal class ProcessDataComparer : IDetailedComparison<bool>
    {
        private readonly IEtherCatConfig etherCatSource;
        /// <summary>
        /// Filled only in the constructor. The order decides only which check fails first, not the
        /// overall result.
        /// </summary>
        private readonly List<Func<bool>> partComparisons;
        private readonly IList<IProcessDataObject> pdosSource;
        private readonly IList<IProcessDataObject> pdosTarget;
        private readonly IPipeline<IEtherCatConfig> pipelineTransfer;

        public ProcessDataComparer(IEtherCatConfig sourceConfig, IEtherCatConfig targetConfig, IPipeline<IEtherCatConfig> pipeLine)
        {
            // Null when the config has no toolkit config; Description and GetPdoDetails both allow
            // for that.
            pdosSource = sourceConfig.ToolkitConfig?.GetProcessDataObjects();
            pdosTarget = targetConfig.ToolkitConfig?.GetProcessDataObjects();
            pipelineTransfer = pipeLine;
            etherCatSource = sourceConfig;
            var source = sourceConfig.EtherCatUserDefinedBus;
            var target = targetConfig.EtherCatUserDefinedBus;
            partComparisons = new List<Func<bool>>
            {
                () => CollectionEquals(source.Fmmu, target.Fmmu),
                () => CollectionEquals(source.Sm, target.Sm),
                () => CollectionEquals(source.Su, target.Su),
                () => source.Mailbox == target.Mailbox
            };
            // For a coupled-master target, the Rx and Tx PDO lists take part in neither Execute
            // nor HasChanges.
            if (targetConfig.NodeType != Syritia.Fdt.Container.DtmType.CoupledMaster)
            {
                partComparisons.AddRange(new Func<bool>[]
                {
                    () => CollectionEquals(source.RxPdoList, target.RxPdoList),
                    () => CollectionEquals(source.TxPdoList, target.TxPdoList)
                });
            }
        }

        public string Description
        {
            get
            {
                // Takes the category from the target's first PDO and falls back to the source's
                // first PDO. With no PDOs on either side, the description is empty.
                IProcessDataObject fallback = pdosTarget?.FirstOrDefault() ?? pdosSource?.FirstOrDefault();
                return fallback != null ? fallback.GetLocalizedCategory() : string.Empty;
            }
        }

        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            // The group is yielded whenever a part comparison fails, even if GetPdoDetails finds
            // no per-PDO entry, so a group may have no children.
            if (HasChanges())
            {
                IList<IDifferenceInformation> pdoDiffs = GetPdoDetails();
                DifferenceInformation information = new DifferenceInformation(Description, pdoDiffs);
                yield return information;
            }
        }

        /// <summary>
        /// On the first failing part it registers a transfer of the entire source config and
        /// returns false. If every part matches, the input is passed through.
        /// </summary>
        public bool Execute(bool input)
        {
            foreach (Func<bool> compare in partComparisons)
            {
                if (!compare())
                {
                    pipelineTransfer.Register(new ProcessDataTransfer(etherCatSource));
                    return false;
                }
            }

            return input;
        }

        /// <summary>
        /// Null-tolerant sequence equality based on element Equals. Null elements of first are
        /// skipped without advancing second, so first [a, null] against second [a] gives true. Any
        /// elements left over in second give false.
        /// </summary>
        private static bool CollectionEquals<TSource>(IEnumerable<TSource> first, IEnumerable<TSource> second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            using (IEnumerator<TSource> firstEnumerator = first.GetEnumerator())
            using (IEnumerator<TSource> secondEnumerator = second.GetEnumerator())
            {
                while (firstEnumerator.MoveNext())
                {
                    if (firstEnumerator.Current == null)
                    {
                        continue;
                    }

                    if (!secondEnumerator.MoveNext() || !firstEnumerator.Current.Equals(secondEnumerator.Current))
                    {
                        return false;
                    }
                }

                if (secondEnumerator.MoveNext())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Produces uppercase hex with no padding and a # prefix; for example, 0x1A00 gives "#1A00"
        /// and 26 gives "#1A".
        /// </summary>
        private static string ConvertToHex(ushort index)
        {
            string hex = index.ToString("X");
            return $"#{hex}";
        }

        /// <summary>
        /// PDOs are paired by their position in the two lists, target against source, not by index
        /// value.
        /// </summary>
        private IList<IDifferenceInformation> GetPdoDetails()
        {
            List<IDifferenceInformation> pdos = new List<IDifferenceInformation>();
            // Unless PDOs exist on both sides, no details are produced.
            if (pdosSource == null || pdosTarget == null)
            {
                return new List<IDifferenceInformation>();
            }

            using (IEnumerator<IProcessDataObject> targetEnumerator = pdosTarget.GetEnumerator())
            using (IEnumerator<IProcessDataObject> sourceEnumerator = pdosSource.GetEnumerator())
            {
                while (targetEnumerator.MoveNext())
                {
                    if (sourceEnumerator.MoveNext())
                    {
                        // A pair is reported only when both PDOs are non-null and their
                        // SyncManager values differ. The entry shows the target's enabled/disabled
                        // assignment, then the source's.
                        if (targetEnumerator.Current != null &&
                            sourceEnumerator.Current != null &&
                            targetEnumerator.Current.SyncManager != sourceEnumerator.Current.SyncManager)
                        {
                            string row = GetPdoRow(targetEnumerator.Current);
                            pdos.Add(new DifferenceInformation(row, GetAssingment(targetEnumerator.Current), GetAssingment(sourceEnumerator.Current)));
                        }
                    }
                    else if (targetEnumerator.Current != null)
                    {
                        // The target has more PDOs than the source, so this surplus target PDO is
                        // reported Removed.
                        string row = GetPdoRow(targetEnumerator.Current);
                        pdos.Add(new DifferenceInformation(row, GetAssingment(targetEnumerator.Current), DifferenceInformationType.Removed));
                    }
                }

                // Once the target is exhausted, a remaining source PDO is reported Added.
                if (sourceEnumerator.MoveNext())
                {
                    if (sourceEnumerator.Current != null)
                    {
                        string row = GetPdoRow(sourceEnumerator.Current);
                        pdos.Add(new DifferenceInformation(row, GetAssingment(sourceEnumerator.Current), DifferenceInformationType.Added));
                    }
                }
            }

            return pdos;
        }

        private string GetPdoRow(IProcessDataObject pdo)
        {
            string indexCaption = pdo.GetLocalizedName(nameof(IProcessDataObject.Index));
            string nameCaption = pdo.GetLocalizedName(nameof(IProcessDataObject.Name));
            string syncManagerTypeCaption = pdo.GetLocalizedName(nameof(IProcessDataObject.SynchManagerType));
            string hex = ConvertToHex(pdo.Index);
            // Yields a row such as "<index caption> (#1A00), <name caption> (x), <sync manager
            // caption> (y):", with each caption taken from the PDO's localized names.
            return $"{indexCaption} ({hex}), {nameCaption} ({pdo.Name}), {syncManagerTypeCaption} ({pdo.SynchManagerType}):";
        }

        private static string GetAssingment(IProcessDataObject pdo)
        {
            // Only Disabled maps to the disabled text; every other assignment value reads as
            // enabled.
            return pdo.Assignment == PdoAssignment.Disabled
                ? Properties.Resources.DiffEtherCatPdoDisabled
                : Properties.Resources.DiffEtherCatPdoEnabled;
        }

        /// <summary>
        /// Uses the same early-exit walk as Execute but registers no transfer, so GetDetailChanges
        /// leaves the pipeline untouched.
        /// </summary>
        private bool HasChanges()
        {
            foreach (Func<bool> partCompare in partComparisons)
            {
                if (!partCompare())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
