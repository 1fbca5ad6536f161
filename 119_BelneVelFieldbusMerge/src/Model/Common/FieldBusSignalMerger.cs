/*
 * Compares and copies the signal declarations of DTM tree nodes between a source and a target
 * device controller. A node is located in its controller's "@FDT" signal group tree by collecting
 * the SystemTag of the node and each of its parents into a stack, then walking down the nested
 * groups one tag per level. Comparison filters each side's signals, keys them and hands both lists
 * to ListKeyComparer; two nodes count as the same when that comparison yields no difference item.
 * Transfer finds or creates the matching target group, removes all or the filtered target signals,
 * then adds the source signals with the source SystemTag replaced by the target's in
 * OriginalSignal and FullName. The only shared state is the two controllers fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.SignalConnection.Common;
using BelneVel.Dtms.Common.Helpers;

namespace BelneVel.FieldbusMerge.Model.Common
{
    public class FieldBusSignalMerger : IFieldBusSignalMerger
    {
        private readonly IDeviceController sourceController;
        private readonly IDeviceController targetController;

        public FieldBusSignalMerger(IDeviceController sourceController, IDeviceController targetController)
        {
            this.sourceController = sourceController;
            this.targetController = targetController;
        }

        /// <summary>
        /// Two null nodes, or two nodes without a Signal group, count as equal. When only one side
        /// has a Signal group, they are equal only if that group holds no signal at any nesting
        /// depth. Note the argument swap in the last call: target comes first there.
        /// </summary>
        public bool HasSameSignal(IDtmTreeNodeProxy source, IDtmTreeNodeProxy target, Predicate<ISignalDeclaration> sourceSignalFilter, Predicate<ISignalDeclaration> targetSignalFilter)
        {
            if (source == null && target == null)
            {
                return true;
            }

            if (source == null || target == null)
            {
                return false;
            }

            var sourceSignals = source.Signal;
            var targetSignals = target.Signal;

            if (sourceSignals == null && targetSignals == null)
            {
                return true;
            }

            if (sourceSignals == null)
            {
                return !HasAnySignalInformation(targetSignals);
            }

            if (targetSignals == null)
            {
                return !HasAnySignalInformation(sourceSignals);
            }

            return SignalsAreSame(targetSignals, sourceSignals, targetSignalFilter, sourceSignalFilter);
        }

        /// <summary>
        /// Recursive: true when this group or any group nested below it has at least one signal.
        /// </summary>
        private bool HasAnySignalInformation(ISignalsGroup targetsignals)
        {
            return HasAnySignalInformation(targetsignals.SignalGroups) || 
                   (targetsignals.Signals != null && targetsignals.Signals.Any());
        }

        /// <summary>
        /// A null group list counts as holding no signals.
        /// </summary>
        private bool HasAnySignalInformation(IDomainObjectList<ISignalsGroup> signalGroups)
        {
            if (signalGroups != null)
            {
                foreach (ISignalsGroup group in signalGroups)
                {
                    if (HasAnySignalInformation(group))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Null filters mean every signal on both sides takes part in the comparison.
        /// </summary>
        public bool HasSameSignal(IDtmTreeNodeProxy source, IDtmTreeNodeProxy target)
        {
            return HasSameSignal(source,target,null,null);
        }

        public IEnumerable<IDifferenceInformation> GetSignalDifferences(Predicate<DifferenceInformationType> filter, IDtmTreeNodeProxy source, IDtmTreeNodeProxy target, Predicate<ISignalDeclaration> sourceSignalFilter, Predicate<ISignalDeclaration> targetSignalFilter)
        {
            // Lazy: nothing is compared until the result is enumerated, and only differences whose
            // DiffType passes the filter are kept.
            return GetSignalDifferences(source, target, sourceSignalFilter, targetSignalFilter).Where(x => filter(x.DiffType));
        }

        public bool TransferSignal(IDtmTreeNodeProxy source, IDtmTreeNodeProxy target, Predicate<ISignalDeclaration> sourceSignalFilter, Predicate<ISignalDeclaration> targetSignalFilter)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            var signals = source.Signal;

            // The final argument pops the top of the tag stack, which is the root-most node's tag,
            // because the walk already starts at the "@FDT" group.
            var target_details = GetSignalInfoParentGroup(targetController, target, (x) => x.SystemTag, x => x.Parent, true);
            var source_details = GetSignalInfoParentGroup(sourceController, source, (x) => x.SystemTag, (x) => x.Parent, true);
            if (signals == null || source_details == null)
            {
                return true;
            }
            // When the target has no group yet, the source group is added under the target
            // parent's group, renamed to the target's SystemTag and stripped of nested groups, so
            // only this level's signals are copied. A null target.Parent resolves to the "@FDT"
            // root.
            if (target_details == null)
            {
                var parent = GetSignalInfoParentGroup(targetController, target.Parent, (x) => x?.SystemTag, (x) => x.Parent, true);
                if (parent == null)
                {
                    return false;
                }
                target_details = parent.SignalGroups.Add(source_details);
                target_details.SetProperty("SystemTag", target.SystemTag);
                target_details.SignalGroups.Clear();
            }
            // The source filter picks which signals are copied; the target filter picks which
            // existing target signals are removed first.
            return TransferSignalData(target_details, source_details.GetPropertyValue<string>("SystemTag"), signals.Signals.Where(x => sourceSignalFilter == null || sourceSignalFilter(x)), targetSignalFilter);
        }

        public bool TransferSignal(IDtmTreeNodeProxy source, IDtmTreeNodeProxy target)
        {
            return TransferSignal(source, target,null,null);
        }

        /// <summary>
        /// Recursive form for a node mapping tree: copies this level without filters, so the target
        /// group's signals are all replaced, then handles every child.
        /// </summary>
        public bool TransferSignal(MergeSourceTargetMap<IDtmTreeNodeProxy, IDtmTreeNodeProxy> map)
        {
            var signals = map.Source.Signal;
            var target_details = GetSignalInfoParentGroup(targetController, map.Target, (x) => x.SystemTag, x => x.Parent, true);
            var source_details = GetSignalInfoParentGroup(sourceController, map.Source, (x) => x.SystemTag, (x) => x.Parent, true);
            if (target_details == null && source_details != null)
            {
                var parent = GetSignalInfoParentGroup(targetController, map.Target.Parent, (x) => x?.SystemTag, x => x.Parent, true);
                if (parent != null)
                {
                    target_details = parent.SignalGroups.Add(source_details);
                    target_details.SetProperty("SystemTag", map.Target.SystemTag);
                    target_details.SignalGroups.Clear();
                }
            }
            // Stays true when this level has no target group or no source signals, so only a
            // failing level or child makes the result false.
            bool returnvalue = true;
            if (target_details != null && signals != null)
            {
                returnvalue = TransferSignalData(target_details, source_details.GetPropertyValue<string>("SystemTag"), signals.Signals);
            }
            // Children are processed even after a failure, so one failing branch does not stop the
            // rest.
            foreach (var child in map.Childs)
            {
                if(!TransferSignal(child))
                {
                    returnvalue = false;
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Resolves a node to its signal group by the same tag walk as the private lookup below,
        /// but without the shortcut for a default node; returns null as soon as a tag has no
        /// matching child group.
        /// </summary>
        public static ISignalsGroup GetSignalInfo<T>(IDeviceController controller, T node, Func<T, string> getTag, Func<T, T> getParent, bool ignorefdt)
        {
            var root = controller.SignalGroups["@FDT"];

            var tags = GetSystemTagStack(node, getTag, getParent);

            if (ignorefdt)
            {
                tags.Pop();
            }
            return GetSignals(root, tags);
        }

        /// <summary>
        /// Depth-first pre-order search over the chosen controller's group tree; the first group
        /// passing the filter wins.
        /// </summary>
        public ISignalsGroup FindSignal(bool isSource, Predicate<ISignalsGroup> filter)
        {
            return this.FindSignal(isSource ? sourceController.SignalGroups : targetController.SignalGroups, filter);
        }

        /// <summary>
        /// Pops one tag per level and descends into the first child group whose SystemTag equals
        /// it; the group reached when the stack is empty is the result.
        /// </summary>
        private static ISignalsGroup GetSignals(ISignalsGroup signalGroup, Stack<string> tags)
        {
            if (tags.Count == 0)
            {
                return signalGroup;
            }

            var tag = tags.Pop();
            var fdt_group = signalGroup.SignalGroups.FirstOrDefault(x => x.GetPropertyValue<string>("SystemTag") == tag);
            if (fdt_group == null)
            {
                return null;
            }

            return GetSignals(fdt_group, tags);
        }

        /// <summary>
        /// Lazily yields the node's tag first, then its ancestors' tags, stopping when getParent
        /// returns the type's default value.
        /// </summary>
        private static IEnumerable<string> GetSystemTagList<T>(T node, Func<T, string> getTag, Func<T, T> getParent)
        {
            yield return getTag(node);
            if (!Equals(getParent(node), default(T)))
            {
                foreach (var item in GetSystemTagList(getParent(node), getTag, getParent))
                {
                    yield return item;
                }
            }
        }

        private static Stack<string> GetSystemTagStack<T>(T node, Func<T, string> getTag, Func<T, T> getParent)
        {
            var stack = new Stack<string>();
            foreach (var item in GetSystemTagList(node, getTag, getParent))
            {
                stack.Push(item);
            }
            return stack;
        }

        /// <summary>
        /// Adds the signal to the group and edits the declaration returned by Add. Example:
        /// OriginalSignal "DevA/Temp" with old tag DevA and group tag DevB becomes "DevB/Temp";
        /// string.Replace changes every occurrence.
        /// </summary>
        private void AddSignal(ISignalsGroup signalsGroup, ISignalDeclaration signal, string oldSystemTag)
        {
            ISignalDeclaration declaration = signalsGroup.Signals.Add(signal);
            var newSystemTag = signalsGroup.GetPropertyValue<string>("SystemTag");
            string originalSignal = declaration.GetPropertyValue<string>("OriginalSignal");
            declaration.SetProperty("OriginalSignal", originalSignal.Replace(oldSystemTag, newSystemTag));
            // The same local is reused to rewrite FullName the same way.
            originalSignal = declaration.GetPropertyValue<string>("FullName");
            declaration.SetProperty("FullName", originalSignal.Replace(oldSystemTag, newSystemTag));
        }

        /// <summary>
        /// Checks each group before its nested groups and returns null when nothing in the tree
        /// matches.
        /// </summary>
        private ISignalsGroup FindSignal(IEnumerable<ISignalsGroup> groups, Predicate<ISignalsGroup> filter)
        {
            foreach (var groupItem in groups)
            {
                if (filter(groupItem))
                {
                    return groupItem;
                }
                var found = FindSignal(groupItem.SignalGroups, filter);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The key lets signals match across groups with different SystemTags. Example: "DevA/Temp"
        /// with systemTag DevA gives "Temp"; "DevA/Sub/Temp" splits into three parts, so the key
        /// falls back to Address.
        /// </summary>
        private string GetKey(ISignalDeclaration signalDeclaration, string systemTag)
        {
            var originalSignal = signalDeclaration.GetPropertyValue<string>("OriginalSignal");

            if (originalSignal.StartsWith(string.Format("{0}/", systemTag)))
            {
                var oriSig = originalSignal.Split('/');

                if (oriSig.Length == 2)
                {
                    return oriSig[1];
                }
            }

            return signalDeclaration.Address;
        }

        /// <summary>
        /// Every signal gets the same display name, taken from the resources.
        /// </summary>
        private string GetOrignalSignalDisplayName(ISignalDeclaration signalDeclaration)
        {
            return Resources.DeafultSignalName;
        }

        /// <summary>
        /// Produces "&lt;signal&gt; [&lt;IecType&gt;] &lt;start label&gt;: &lt;Address&gt;
        /// &lt;length label&gt;: &lt;UsedBitWidth&gt;", with the width falling back to 0 when the
        /// controller offers no IAtomsServices.
        /// </summary>
        private string GetSignalDescription(ISignalDeclaration signal, bool isTarget)
        {
            IAtomsServices services = isTarget ? targetController.GetService<IAtomsServices>() : sourceController.GetService<IAtomsServices>();
            var _UsedBitWidth = services != null ? ObjectStoreHelper.GetOptionalProperty(services, signal, "UsedBitWidth", 0) : 0;
            return $"{signal} [{signal.IecType}] {Resources.SignalStartAddress}: {signal.Address} {Resources.SignalLenght}: {_UsedBitWidth}";
        }

        /// <summary>
        /// Yields nothing when either node is null or both Signal groups are null; otherwise
        /// compares the groups with target first.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetSignalDifferences(IDtmTreeNodeProxy source, IDtmTreeNodeProxy target, Predicate<ISignalDeclaration> sourceSignalFilter, Predicate<ISignalDeclaration> targetSignalFilter)
        {
            if (source == null && target == null)
            {
                yield break;
            }

            if (source == null)
            {
                yield break;
            }

            if (target == null)
            {
                yield break;
            }

            var sourceSignals = source.Signal;
            var destSignals = target.Signal;

            if (sourceSignals == null && destSignals == null)
            {
                yield break;
            }

            foreach (var item in GetSignalDifferences(destSignals, sourceSignals, targetSignalFilter, sourceSignalFilter))
            {
                yield return item;
            }
        }

        /// <summary>
        /// When only one side has a group, every signal in its direct child groups is reported as
        /// Added (target side) or Removed (source side). These one-sided cases skip the group's own
        /// Signals and both filters.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetSignalDifferences(ISignalsGroup targetsignals, ISignalsGroup sourcesignals, Predicate<ISignalDeclaration> targetSignalFilter,Predicate<ISignalDeclaration> sourceSignalFilter)
        {
            if (targetsignals == null && sourcesignals == null)
            {
                yield break;
            }

            if (targetsignals != null && sourcesignals == null)
            {
                foreach (var item in targetsignals.SignalGroups)
                {
                    foreach (var additionalItem in item.Signals)
                    {
                        yield return new DifferenceInformation(GetSignalDescription(additionalItem, true), DifferenceInformationType.Added);
                    }
                }
                yield break;
            }
            if (targetsignals == null)
            {
                foreach (var item in sourcesignals.SignalGroups)
                {
                    foreach (var missingItem in item.Signals)
                    {
                        yield return new DifferenceInformation(GetSignalDescription(missingItem, false), DifferenceInformationType.Removed);
                    }
                }
                yield break;
            }

            foreach (var item in GetDifferenceInformations(targetsignals, sourcesignals, targetSignalFilter, sourceSignalFilter))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Each side is keyed with its own group's SystemTag, so "DevA/Temp" and "DevB/Temp" share
        /// the key "Temp". Comparison runs lazily when the result is enumerated.
        /// </summary>
        private IEnumerable<IDifferenceInformation> GetDifferenceInformations(ISignalsGroup targetsignals, ISignalsGroup sourcesignals, Predicate<ISignalDeclaration> targetSignalFilter, Predicate<ISignalDeclaration> sourceSignalFilter)
        {
            List<ISignalDeclaration> targetList = targetsignals.Signals.Where(x => targetSignalFilter == null || targetSignalFilter(x)).ToList();
            List<ISignalDeclaration> sourceList = sourcesignals.Signals.Where(x => sourceSignalFilter == null || sourceSignalFilter(x)).ToList();

            var targetSystemTag = targetsignals.GetPropertyValue<string>("SystemTag");
            var sourceSystemTag = sourcesignals.GetPropertyValue<string>("SystemTag");

            var resultItems =  ListKeyComparer.Compare(targetList, sourceList, x => GetKey(x,targetSystemTag),y => GetKey(y,sourceSystemTag), GetSignalDescription, IsSameSignal, GetOrignalSignalDisplayName);

            foreach (var item in resultItems)
            {
                yield return item;
            }
        }

        private ISignalsGroup GetSignalInfoParentGroup<T>(IDeviceController controller, T node, Func<T, string> getTag, Func<T, T> getParent, bool ignorefdt)
        {
            var root = controller.SignalGroups["@FDT"];

            if (Equals(node, default(T)))
            {
                return root;
            }

            var tags = GetSystemTagStack(node, getTag, getParent);

            if (ignorefdt)
            {
                tags.Pop();
            }
            return GetSignalsParentGroup(root, tags);
        }

        /// <summary>
        /// Walks the tags exactly as GetSignals does, returning null on the first tag without a
        /// matching child group.
        /// </summary>
        private ISignalsGroup GetSignalsParentGroup(ISignalsGroup signalGroup, Stack<string> tags)
        {
            if (tags.Count == 0)
            {
                return signalGroup;
            }

            var tag = tags.Pop();
            var fdt_group = signalGroup.SignalGroups.FirstOrDefault(x => x.GetPropertyValue<string>("SystemTag") == tag);
            if (fdt_group == null)
            {
                return null;
            }

            return GetSignalsParentGroup(fdt_group, tags);
        }

        /// <summary>
        /// Compares DisplayName, IOType, IecType and Address in that order. UsedBitWidth is
        /// compared only when both controllers provide IAtomsServices; otherwise bit width is
        /// ignored.
        /// </summary>
        private bool IsSameSignal(ISignalDeclaration target, ISignalDeclaration source)
        {
            if (!String.Equals(target.DisplayName, source.DisplayName))
            {
                return false;
            }

            if (target.IOType != source.IOType)
            {
                return false;
            }

            if (target.IecType != source.IecType)
            {
                return false;
            }

            if (!String.Equals(target.Address,source.Address))
            {
                return false;
            }

            var sourceService = sourceController.GetService<IAtomsServices>();
            var destService = targetController.GetService<IAtomsServices>();
            if (destService != null && sourceService != null)
            {
                var destLength = ObjectStoreHelper.GetOptionalProperty(destService, target, "UsedBitWidth", 0);
                var sourceLength = ObjectStoreHelper.GetOptionalProperty(sourceService, source, "UsedBitWidth", 0);
                if (destLength != sourceLength)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Equal means the keyed comparison produces no difference item at all; Any stops at the
        /// first one.
        /// </summary>
        private bool SignalsAreSame(ISignalsGroup targetsignals, ISignalsGroup sourcesignals, Predicate<ISignalDeclaration> targetSignalFilter, Predicate<ISignalDeclaration> sourceSignalFilter)
        {

            if (targetsignals == null && sourcesignals == null)
            {
                return true;
            }
            if (targetsignals == null || sourcesignals == null)
            {
                return false;
            }

            return !GetDifferenceInformations(targetsignals, sourcesignals, targetSignalFilter, sourceSignalFilter).Any();
        }

        /// <summary>
        /// A null group returns false. Without a filter, all existing signals are removed; with
        /// one, only matching signals are removed. Every source signal is then added with its tag
        /// rewritten.
        /// </summary>
        private bool TransferSignalData(ISignalsGroup group, string oldSystemTag, IEnumerable<ISignalDeclaration> sourcesignals, Predicate<ISignalDeclaration> targetSignalFilter =null)
        {
            if (group == null)
            {
                return false;
            }

            if (targetSignalFilter == null)
            {
                group.Signals.Clear();
            }
            else
            {
                // ToList snapshots the matches first, so removing from group.Signals does not
                // disturb the enumeration that selected them.
                foreach (var item in group.Signals.Where(x =>targetSignalFilter(x)).ToList())
                {
                    group.Signals.Remove(item);
                }
            }

            foreach (var item in sourcesignals)
            {
                AddSignal(group, item, oldSystemTag);
            }
            return true;
        }
    }
}
