/*
 * Builds the inline form tree from the configured InlineFormCommand entries and answers which
 * forms a controller can use. On first access, commands are grouped by display name at each level
 * and same-named ones are merged. They are then turned into sorted InlineFormDescription nodes
 * with translated display names and a computed option package name. A query resolves the
 * controller for a path and yields nothing when inline forms are unavailable there. Otherwise it
 * returns clones filtered by the controller's type and options, either flattened to the entries
 * with a provider or as trees that may be pruned by actions. The tree, provider list and resource
 * accessors are cached in fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.EditorsAdapter.Common;

namespace BelneVel.Technology
{
    public class InlineFormManager : IInlineFormManager
    {
        /// <summary>
        /// Option names that count as the controller's own package: a KRC5 controller matches
        /// VwTech, and every other type matches BasisTech. The comparer also sorts these two first.
        /// </summary>
        internal const string BasisTech = "BasisTech";
        internal const string VwTech = "VwTech";
        private readonly ISyritiaConfigurationService configurationService;
        private readonly IControllerInfoProvider controllerInfoProvider;
        /// <summary>
        /// Holds one resource accessor per module name, created on first use by
        /// GetResourceAccessorForModule.
        /// </summary>
        private readonly IDictionary<string, FrameworkResourceAccessor> resourceAccessors;
        /// <summary>
        /// Loaded from configuration on first access and never reloaded; queries only hand out
        /// clones of it.
        /// </summary>
        private IList<InlineFormDescription> inlineFormDescriptions;
        private IlfProviderConfiguration[] providers;

        public InlineFormManager([NotNull] ISyritiaConfigurationService configurationService, [NotNull] IControllerInfoProvider controllerInfoProvider)
        {
            this.configurationService = configurationService ?? throw new ArgumentNullException(nameof(configurationService));
            this.controllerInfoProvider = controllerInfoProvider ?? throw new ArgumentNullException(nameof(controllerInfoProvider));
            resourceAccessors = new Dictionary<string, FrameworkResourceAccessor>(5);
        }

        internal IList<InlineFormDescription> InlineFormDescriptions =>
            inlineFormDescriptions ?? (inlineFormDescriptions = LoadInlineFormDescriptions());

        /// <summary>
        /// Uses the flat view, so this is true only if some entry with a provider is available at
        /// the path.
        /// </summary>
        public bool ContainsInlineForms(string path)
        {
            return GetAvailableInlineForms(path, true).Any();
        }

        /// <summary>
        /// The public list is flat: groups without a provider are left out, and their
        /// provider-bearing members appear at top level.
        /// </summary>
        public IEnumerable<IInlineFormDescription> GetAvailableInlineForms(string path)
        {
            return GetAvailableInlineForms(path, true);
        }

        public IEnumerable<IInlineFormDescription> GetGroupedInlineForms(string path)
        {
            return GetGroupedInlineForms(path, InlineFormActions.All);
        }

        /// <summary>
        /// Works on clones from GetAvailableInlineForms, so the pruning in FilterByActions leaves
        /// the cached tree untouched. Top-level entries that are pruned away entirely are skipped.
        /// </summary>
        public IEnumerable<IInlineFormDescription> GetGroupedInlineForms(string path, InlineFormActions expectedActions)
        {
            foreach (InlineFormDescription description in GetAvailableInlineForms(path, false))
            {
                InlineFormDescription flat = FilterByActions(description, expectedActions);
                if (flat != null)
                {
                    yield return flat;
                }
            }
        }

        public IlfProviderConfiguration[] Providers
        {
            get
            {
                // Read once. A missing section, or one of another type, yields an empty array,
                // which is then cached.
                return providers ?? (providers = configurationService.ReadConfiguration(IlfProviderConfiguration.SectionName) as IlfProviderConfiguration[] ?? Array.Empty<IlfProviderConfiguration>());
            }
        }

        /// <summary>
        /// Without controller information, every form counts as available. Otherwise, an entry with
        /// neither provider nor children is rejected. An entry passes when any option name taken
        /// from it equals the controller's package or is among the controller's options, ignoring
        /// case. If the entry has no option, the names come from its descendants.
        /// </summary>
        internal bool IsInlineFormAvailable(IInlineFormDescription description, IControllerInfo controllerInfo)
        {
            if (controllerInfo == null)
            {
                return true;
            }

            if (IsEmptyGroup(description))
            {
                return false;
            }

            // For example, a KRC5 controller accepts VwTech entries even when VwTech is not among
            // its listed options.
            string expectedControllerPackage = controllerInfo.Type == BelneVel.Contracts.DeviceInfo.ControllerType.KRC5 ? VwTech : BasisTech;

            foreach (var optionName in GetOptionNames(description))
            {
                if (string.Equals(optionName, expectedControllerPackage, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }

                if (controllerInfo.Options.Contains(optionName, StringComparer.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Merges commands that share a display name. The fields come from the leading command, and
        /// the children of every member are concatenated in order. They are grouped again one level
        /// down when descriptions are built.
        /// </summary>
        internal InlineFormCommand JoinCommands(InlineFormCommand[] commandsInSameGroup)
        {
            InlineFormCommand leadingCommand = GetLeadingCommand(commandsInSameGroup);

            InlineFormCommand command = new InlineFormCommand
            {
                DisplayName = leadingCommand.DisplayName,
                Provider = leadingCommand.Provider,
                Command = leadingCommand.Command,
                Variant = leadingCommand.Variant,
                OptionPackageName = leadingCommand.OptionPackageName,
                Actions = leadingCommand.Actions,
                MergeOrder = leadingCommand.MergeOrder,
                ChildCommands = ComputeChildCommands(commandsInSameGroup),
            };

            return command;
        }

        private static InlineFormCommand[] ComputeChildCommands(InlineFormCommand[] commandsInSameGroup)
        {
            return commandsInSameGroup.Where(x => x.ChildCommands != null).SelectMany(c => c.ChildCommands).ToArray();
        }

        /// <summary>
        /// The lead is the first command with a Provider, or the first command when none has one.
        /// GroupBy groups are never empty, so the lead is not null for JoinCommands. Any further
        /// providers are logged and ignored.
        /// </summary>
        private static InlineFormCommand GetLeadingCommand(InlineFormCommand[] commands)
        {
            var originalCommands = commands.Where(x => x.Provider != null).ToArray();
            if (originalCommands.Length == 0)
            {
                return commands.FirstOrDefault();
            }

            if (originalCommands.Length > 1)
            {
                DebugLogger.WriteError("Two InlineFormCommand definitions with DisplayName=" + originalCommands[0].DisplayName + " contain a Provider attribute." +
                                       "The provider " + originalCommands[1].Provider + " will be ignored.", 815);
            }

            return originalCommands[0];
        }

        /// <summary>
        /// Resolves the option package in this order: the command's own non-blank
        /// OptionPackageName, then the provider's entry in Providers, then the provider selector
        /// section, and finally the single option shared by all children. Providers and selectors
        /// are matched by name, ignoring case. The result may be null.
        /// </summary>
        private string ComputeOptionPackageName([NotNull] InlineFormCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (!string.IsNullOrWhiteSpace(command.OptionPackageName))
            {
                return command.OptionPackageName;
            }

            if (command.Provider != null)
            {
                string optionName = Providers.FirstOrDefault(p => string.Equals(p.Name, command.Provider, StringComparison.InvariantCultureIgnoreCase))?.OptionPackageName;
                if (optionName == null)
                {
                    // The selector section is read again on every call rather than cached like
                    // Providers.
                    const string sectionName = "BelneVel.TechHandler2.IlfProviderSelectors";
                    optionName = (configurationService.ReadConfiguration(sectionName) as IlfProviderSelectorConfiguration[] ?? Array.Empty<IlfProviderSelectorConfiguration>()).FirstOrDefault(p => string.Equals(p.Name, command.Provider, StringComparison.InvariantCultureIgnoreCase))?.OptionPackageName;
                }

                if (optionName != null)
                {
                    return optionName;
                }
            }

            return UniqueChildName(command);
        }

        /// <summary>
        /// Children are built first, through the same grouping and sorting, so the node is created
        /// with its subtree complete.
        /// </summary>
        private InlineFormDescription CreateInlineFormDescription(InlineFormCommand command)
        {
            return new InlineFormDescription(CreateInlineFormDescriptions(command.ChildCommands))
            {
                
                DisplayName = GetDisplayString(command.DisplayName),
                Provider = command.Provider,
                Command = command.Command,
                Variant = command.Variant,
                Actions = command.Actions,
                MergeOrder = command.MergeOrder,
                Option = ComputeOptionPackageName(command)
            };
        }

        /// <summary>
        /// Null or empty input gives an empty array, which ends the recursion at leaves.
        /// </summary>
        private InlineFormDescription[] CreateInlineFormDescriptions(InlineFormCommand[] commands)
        {
            if (commands == null || commands.Length == 0)
            {
                return Array.Empty<InlineFormDescription>();
            }

            return GroupInlineFormCommands(commands)
                .Select(CreateInlineFormDescription)
                .OrderBy(x => x, new InlineFormDescriptionComparer()).ToArray();
        }

        /// <summary>
        /// Prunes a cloned subtree in place. A leaf stays only when the actions it shares with
        /// expectedActions, taken as an integer, exceed 1. A group first drops each child whose own
        /// filtering returns null; that recursive call also prunes the child's own list.
        /// </summary>
        private InlineFormDescription FilterByActions(InlineFormDescription description, InlineFormActions expectedActions)
        {
            if (description.Children.Count == 0)
            {
                if ((int)(description.Actions & expectedActions) > 1)
                {
                    return description;
                }
                else
                {
                    return null;
                }
            }

            var internalChildren = description.InternalChildren;
            // Iterates backwards so that RemoveAt does not shift the indexes still to be visited.
            for (var i = internalChildren.Count - 1; i >= 0; i--)
            {
                if (FilterByActions(internalChildren[i], expectedActions) == null)
                {
                    internalChildren.RemoveAt(i);
                }
            }

            // A group that lost all its children survives only if its own actions include every
            // expected action.
            if (description.Children.Count == 0)
            {
                if ((description.Actions & expectedActions) == expectedActions)
                {
                    return description;
                }

                return null;
            }

            return description;
        }

        /// <summary>
        /// Because this is an iterator, controller info is fetched only when enumeration starts. In
        /// flat mode, ToFlattList lists the provider-bearing nodes at every depth. Each result is a
        /// clone whose descendants pass the same availability test, so callers may prune it freely.
        /// </summary>
        private IEnumerable<InlineFormDescription> GetAvailableInlineForms(string path, bool flat)
        {
            IControllerInfo controllerInfo = controllerInfoProvider.GetControllerInfo(path);
            if (!controllerInfo.AreInlineFormsAvailable())
            {
                yield break;
            }


            IEnumerable<InlineFormDescription> descriptions = flat ? ToFlattList(InlineFormDescriptions) : InlineFormDescriptions;

            foreach (var inlineForm in descriptions)
            {
                if (IsInlineFormAvailable(inlineForm, controllerInfo))
                {
                    yield return inlineForm.Clone(inlineFormDescription => IsInlineFormAvailable(inlineFormDescription, controllerInfo));
                }
            }
        }

        /// <summary>
        /// A key of the form module#key is looked up in that module's resources; for example,
        /// "Mod#Title" reads "Title" from module "Mod". A key without '#' is read from the MenuBar
        /// module.
        /// </summary>
        private string GetDisplayString(string resourceKey)
        {
            int index = resourceKey.IndexOf('#');

            if (index != -1)
            {
                return GetResourceAccessorForModule(resourceKey.Substring(0, index)).GetString(this, resourceKey.Substring(index + 1));
            }

            return GetResourceAccessorForModule("MenuBar").GetString(this, resourceKey);
        }

        /// <summary>
        /// A node's own option wins, and a leaf without one yields a single null. Otherwise the
        /// options of all descendants are yielded depth-first, so a group takes on its children's
        /// options.
        /// </summary>
        private IEnumerable<string> GetOptionNames(IInlineFormDescription description)
        {
            if (description.Option != null)
            {
                yield return description.Option;
            }
            else if (description.Children.Count == 0)
            {
                yield return null;
            }
            else
            {
                foreach (var child in description.Children)
                {
                    foreach (var optionName in GetOptionNames(child))
                    {
                        yield return optionName;
                    }
                }
            }
        }

        private FrameworkResourceAccessor GetResourceAccessorForModule(string module)
        {
            if (!resourceAccessors.ContainsKey(module))
            {
                resourceAccessors.Add(module, new FrameworkResourceAccessor(module, false));
            }

            return resourceAccessors[module];
        }

        /// <summary>
        /// Groups on the raw display name key, before translation and case-sensitively. GroupBy
        /// keeps first-occurrence order, and a single command passes through unchanged.
        /// </summary>
        private IEnumerable<InlineFormCommand> GroupInlineFormCommands(InlineFormCommand[] commands)
        {
            foreach (var group in commands.GroupBy(c=>c.DisplayName))
            {
                yield return group.Count() == 1 ? group.First() : JoinCommands(group.ToArray());
            }
        }

        /// <summary>
        /// A node with no provider and no children has nothing to open or show.
        /// </summary>
        private bool IsEmptyGroup(IInlineFormDescription description)
        {
            return description.Provider == null && (description.Children == null || description.Children.Count == 0);
        }

        /// <summary>
        /// A missing section, or one of another type, yields an empty tree.
        /// </summary>
        private InlineFormDescription[] LoadInlineFormDescriptions()
        {
            var commands = configurationService.ReadConfiguration(InlineFormCommand.SectionName) as InlineFormCommand[] ??
                           Array.Empty<InlineFormCommand>();

            return CreateInlineFormDescriptions(commands);
        }

        /// <summary>
        /// Yields each node that has a provider, then descends into its children regardless. Groups
        /// without a provider are therefore skipped, but their members are still listed.
        /// </summary>
        private IEnumerable<InlineFormDescription> ToFlattList(IEnumerable<InlineFormDescription> descriptions)
        {
            foreach (InlineFormDescription inlineFormDescription in descriptions)
            {
                if (inlineFormDescription.Provider != null)
                {
                    yield return inlineFormDescription;
                }

                if (inlineFormDescription.Children != null && inlineFormDescription.Children.Count > 0)
                {
                    foreach (var child in ToFlattList(inlineFormDescription.InternalChildren))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the option name that all children agree on, compared ordinally, or null. For
        /// example, children named A and A give A, while A and B give null. With no children it
        /// returns null. Each child's name comes from ComputeOptionPackageName, which may itself
        /// recurse into this method.
        /// </summary>
        private string UniqueChildName(InlineFormCommand inlineFormCommand)
        {
            if (inlineFormCommand.ChildCommands == null)
            {
                return null;
            }

            string result = null;
            foreach (var child in inlineFormCommand.ChildCommands)
            {
                string name = ComputeOptionPackageName(child) ?? UniqueChildName(child);
                if (result == null)
                {
                    result = name;
                }

                if (!string.Equals(result, name))
                {
                    return null;
                }
            }

            return result;
        }
    }
}
