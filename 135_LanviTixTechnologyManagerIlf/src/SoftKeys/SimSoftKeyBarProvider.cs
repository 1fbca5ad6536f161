/*
 * Provides soft-key bar sets through MEF and caches each one by its set id. At construction it
 * chooses a configuration service and reads the inline-form command tree, then flattens it into
 * InlineFormCommands. Each new set receives that list, the "CurrentSoftKeyBar" context and the
 * lazily imported technology handler manager and editor environment. The lazy imports are resolved
 * only when a set is first created. Every site lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology.Core;
using BelneVel.Common.ViewModel;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Technology;
using LanviTix.TechnologyManager.Ilf.Configuration;


namespace LanviTix.TechnologyManager.Ilf.SoftKeys
{
    [Export(typeof(ISoftkeyBarProvider))]
    public class SimSoftKeyBarProvider : ISoftkeyBarProvider
    {
        private readonly Lazy<IEditorEnvironment> editorEnvironment;
        private readonly Lazy<ISimGlobalContextManager> contextManager;
        private readonly Lazy<ITechnologyHandlerManager> technologyHandlerManager;
        private readonly ISyritiaConfigurationService configurationService;
        /// <summary>
        /// Sets are cached by id. Create returns an existing entry instead of replacing it, and
        /// Remove drops an entry.
        /// </summary>
        private readonly Dictionary<string, ISoftkeyBarSet> sets = new Dictionary<string, ISoftkeyBarSet>();


        [ImportingConstructor]
        public SimSoftKeyBarProvider(
            [Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework,
            [Import] Lazy<IEditorEnvironment> editorEnvironment,
            [Import] Lazy<ISimGlobalContextManager> contextManager,
            [Import] Lazy<ITechnologyHandlerManager> technologyHandlerManager)
        {
            this.editorEnvironment = editorEnvironment;
            this.contextManager = contextManager;
            this.technologyHandlerManager = technologyHandlerManager;

            
            // The framework import may be null because of AllowDefault, and GetService may return
            // null. In both cases the built-in embedded configuration is used.
            configurationService = (componentFramework?.GetService<ISyritiaConfigurationService>() ?? BuildInConfigManager.Instance);
            
            // This must run after configurationService is assigned, because it reads the command
            // section from it.
            InitializeInlineFormCommands();
        }

        public ISoftkeyBarSet CreateSoftkeyBarSet(string setID, IResourceAccessor resolver)
        {
            // On a repeat call the cached set is returned, and the resolver passed this time is
            // ignored.
            if (sets.TryGetValue(setID, out var set))
            {
                return set;
            }

            // The context is fetched for each new set, and the Value accesses here force the lazy
            // imports.
            set = new SimSoftKeyBarSet(setID, resolver, InlineFormCommands, GetSoftKeyBarContext(),
                technologyHandlerManager.Value, editorEnvironment.Value);

            sets[setID] = set;
            return set;
        }

        public ISoftkeyBarSet GetSoftkeyBarSet(string setID)
        {
            if (!sets.TryGetValue(setID, out var set))
            {
                throw new KeyNotFoundException(setID);
            }

            return set;
        }

        public bool ContainsSoftkeyBarSet(string setID)
        {
            if (sets.TryGetValue(setID, out var set))
            {
                return true;
            }

            return false;
        }

        public void RemoveSoftkeyBarSet(string setID)
        {
            // Removing an unknown id does nothing, and the removed set is not disposed.
            sets.Remove(setID);
        }

        public ISoftkeyBarSet CreateViewAttachedSoftkeyBarSet(
            IView view,
            IResourceAccessor resolver,
            string defaultBarId,
            EventHandler<SoftkeyClickedEventArgs> softkeyClicked)
        {
            // The default bar id serves as the set id. The handler is added on every call, so two
            // calls with the same id attach it twice to the same cached set.
            var set = CreateSoftkeyBarSet(defaultBarId, resolver);
            set.SoftkeyClicked += softkeyClicked;

            return set;
        }

        public IEnumerable<ISoftkeyBarSet> SoftkeyBarSets
        {
            get
            {
                // A snapshot array is returned, so callers can enumerate it while sets changes.
                return sets.Values.ToArray();
            }
        }

        public ISoftkeyBarSite GetSite(string softkeyBarViewName)
        {
            return null;
        }

        public ISoftkeyBarSite GetSite(ISoftkeyBar bar)
        {
            return null;
        }

        /// <summary>
        /// The explicit interface member forwards to the public GetSiteForView.
        /// </summary>
        ISoftkeyBarSite ISoftkeyBarProvider.GetSiteForView(IView mappedView)
        {
            return GetSiteForView(mappedView);
        }

        public IEnumerable<ISoftkeyBarSite> Sites => null;

        public IList<InlineFormCommand> InlineFormCommands { get; private set; }

        #region Private Methods


        public ISoftkeyBarSite GetSiteForView(IView mappedView)
        {
            return null;
        }

        private IContext GetSoftKeyBarContext()
        {
            return contextManager.Value.GetContext("CurrentSoftKeyBar");
        }


        /// <summary>
        /// Flattens depth-first with each parent before its children: A with children B (child C)
        /// and D yields A, B, C, D.
        /// </summary>
        private IEnumerable<InlineFormCommand> ToFlatList(IEnumerable<InlineFormCommand> commands)
        {
            foreach (var command in commands)
            {
                yield return command;

                if (command.ChildCommands != null && command.ChildCommands.Length > 0)
                {
                    foreach (var childCommand in ToFlatList(command.ChildCommands))
                    {
                        yield return childCommand;
                    }
                }
            }
        }

        private void InitializeInlineFormCommands()
        {
            // If the section is missing or is not an InlineFormCommand array, the list is empty.
            InlineFormCommands =
                ToFlatList(configurationService.ReadConfiguration(InlineFormCommand.SectionName) as
                               InlineFormCommand[] ?? new InlineFormCommand[0]).ToList();
        }

        #endregion
    }
}
