using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;

namespace BelneVel.Technology
{
    /// <summary>
    /// The soft key bars of the inline forms in the editor: sets of bars by set id, and the sites (soft key bar views,
    /// or the views a set is attached to) that show one bar each.
    /// </summary>
    public class WorkVisualSoftKeyBarProvider : ISoftkeyBarProvider
    {
        private readonly ISyritiaConfigurationService configurationService;
        private readonly Dictionary<string, ISoftkeyBarSet> sets = new Dictionary<string, ISoftkeyBarSet>();
        private readonly Dictionary<string, WorkVisualSoftKeyBarSite> sites = new Dictionary<string, WorkVisualSoftKeyBarSite>();
        private readonly Dictionary<IView, WorkVisualSoftKeyBarSite> viewSites = new Dictionary<IView, WorkVisualSoftKeyBarSite>();
        private IList<InlineFormCommand> inlineFormCommands;

        public WorkVisualSoftKeyBarProvider(ISyritiaConfigurationService configurationService)
        {
            this.configurationService = configurationService;
        }

        /// <summary>
        /// The inline form commands of the configuration (section <c>BelneVel.InlineFormCommands</c>), children included.
        /// </summary>
        public IList<InlineFormCommand> InlineFormCommands =>
            inlineFormCommands ?? (inlineFormCommands = ToFlatList(configurationService?.ReadConfiguration(InlineFormCommand.SectionName) as InlineFormCommand[]
                                                                   ?? new InlineFormCommand[0]).ToList());

        public IEnumerable<ISoftkeyBarSet> SoftkeyBarSets => sets.Values.ToArray();

        public IEnumerable<ISoftkeyBarSite> Sites => sites.Values.Concat(viewSites.Values).ToArray();

        /// <summary>
        /// The set of the id; a known id gives the existing set.
        /// </summary>
        public ISoftkeyBarSet CreateSoftkeyBarSet(string setID, IResourceAccessor resolver)
        {
            if (setID == null)
            {
                throw new ArgumentNullException(nameof(setID));
            }

            if (!sets.TryGetValue(setID, out var set))
            {
                set = new WorkVisualSoftKeyBarSet(setID, resolver, this);
                sets[setID] = set;
            }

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
            return sets.ContainsKey(setID);
        }

        public void RemoveSoftkeyBarSet(string setID)
        {
            if (sets.TryGetValue(setID, out var set))
            {
                sets.Remove(setID);
                foreach (var bar in set.SoftkeyBars)
                {
                    bar.Hide();
                }
            }
        }

        /// <summary>
        /// A set for the view: its bars are shown in the view's site, and clicks on its keys go to the handler.
        /// </summary>
        public ISoftkeyBarSet CreateViewAttachedSoftkeyBarSet(IView view, IResourceAccessor resolver, string defaultBarId,
                                                              EventHandler<SoftkeyClickedEventArgs> softkeyClicked)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            var set = CreateSoftkeyBarSet(defaultBarId ?? view.GetType().FullName, resolver);
            if (softkeyClicked != null)
            {
                set.SoftkeyClicked += softkeyClicked;
            }

            if (defaultBarId != null)
            {
                var bar = set.ContainsSoftkeyBar(defaultBarId) ? set.GetSoftkeyBar(defaultBarId) : set.CreateSoftkeyBar(defaultBarId);
                bar.ShowForView(view);
            }

            return set;
        }

        /// <summary>
        /// The site of the soft key bar view of the name (created on first request).
        /// </summary>
        public ISoftkeyBarSite GetSite(string softkeyBarViewName)
        {
            if (!sites.TryGetValue(softkeyBarViewName, out var site))
            {
                site = new WorkVisualSoftKeyBarSite(softkeyBarViewName);
                sites[softkeyBarViewName] = site;
            }

            return site;
        }

        /// <summary>
        /// The site that shows the bar, or null.
        /// </summary>
        public ISoftkeyBarSite GetSite(ISoftkeyBar bar)
        {
            return Sites.FirstOrDefault(s => ReferenceEquals(s.Current, bar));
        }

        /// <summary>
        /// The site of the view (created on first request).
        /// </summary>
        public ISoftkeyBarSite GetSiteForView(IView mappedView)
        {
            if (!viewSites.TryGetValue(mappedView, out var site))
            {
                site = new WorkVisualSoftKeyBarSite(mappedView.GetType().FullName);
                viewSites[mappedView] = site;
            }

            return site;
        }

        private static IEnumerable<InlineFormCommand> ToFlatList(IEnumerable<InlineFormCommand> commands)
        {
            foreach (var command in commands)
            {
                yield return command;
                if (command.ChildCommands != null)
                {
                    foreach (var child in ToFlatList(command.ChildCommands))
                    {
                        yield return child;
                    }
                }
            }
        }
    }
}
