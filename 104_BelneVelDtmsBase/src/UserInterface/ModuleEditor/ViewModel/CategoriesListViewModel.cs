using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using System.Windows.Threading;
using BelneVel.Controls.DragDrop;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Resources;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    public class CategoriesListViewModel : NotifyPropertyChanged, IDragSource, IModuleDescriptionsProvider
    {
        /// <summary>
        /// Contains changes coming from the core application. Don't use a setter other than in the ctor.
        /// </summary>
        public List<ModuleDescriptionViewModel> ModulesCatalog { get; set; }

        /// <summary>
        /// The ICollectionView for the module catalog, can be used to sort, filter and group our collection.
        /// </summary>
        public ICollectionView ModulesCatalogView
        {
            get
            {
                // Built once and lazily. The filter reads searchTerms and allPluggableSubmoduleIds
                // when it is evaluated, so a change to those fields becomes visible only after a
                // refresh or a collection change.
                if (modulesCatalogView == null)
                {
                    // Create the source (ICollectionView initialized from our ModulesObservableCollection which is the sorted catalog)
                    var source = new CollectionViewSource { Source = ModulesObservableCollection };

                    // This will always have categories to group modules in the catalog view
                    source.GroupDescriptions.Add(groupByCategoryDescription);

                    // Should be created from our source collection view
                    modulesCatalogView = source.View;

                    // Install our filter algorithm
                    modulesCatalogView.Filter = CatalogModulesFilter;
                }

                return modulesCatalogView;
            }
        }

        /// <summary>
        /// When we need to show the message popup we set this flag and call OnPropertyChanged.
        /// The view will simply bind this flag to the IsOpen property of its popup.
        /// </summary>
        public bool PopupIsOpen { get; set; }

        /// <summary>
        /// When the user modifies any search terms, this setter is being called. This setter will also create search and
        /// highlight terms and deal with updating the modules catalog view and the grouping of those views.
        /// Since there is no separate setter for this property and the calling setter will deal with everything we don't need
        /// to create a separate action for this property setter. This setter is generally triggered from the view and is part of 
        /// UI logic.
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (searchText == value)
                {
                    return;
                }

                // The terms are rebuilt before the refresh because the filter reads searchTerms
                // when it runs.
                searchText = value;
                CreateSearchAndHighlightingTerms();
                SetGroupDescriptionAndRefresh(searchText);
                FirePropertyChanged(() => SearchText);
                // VirtualizingIsActive is derived from SearchText, so it has to be raised here.
                FirePropertyChanged(() => VirtualizingIsActive);
            }
        }

        /// <summary>
        /// Returns the list of terms that should be highlighted in the view.
        /// </summary>
        public IList<string> HighlightingTerms { get; private set; }

        /// <summary>
        /// Gets or sets the selected catalog module, used by the view to show the modules description and image when opening a plug-in.
        /// </summary>
        public ModuleDescriptionViewModel SelectedCatalogModule
        {
            get { return selectedCatalogModule; }
            set
            {
                if (selectedCatalogModule == value)
                {
                    return;
                }

                selectedCatalogModule = value;
                FirePropertyChanged(() => SelectedCatalogModule);
            }
        }

        /// <summary>
        /// This is a simple flag that states whether the Virtualizing behavior of the view should be 
        /// turned on or off. It is active while a search text is entered.
        /// </summary>
        public bool VirtualizingIsActive
        {
            get { return !string.IsNullOrEmpty(SearchText); }
        }

        /// <summary>
        /// Should be called when the user plugs in a new module or removes an already plugged in module.
        /// </summary>
        /// <param name="pluggableSubmoduleIds">All of the plugged in pluggable submodule ids</param>
        public void RefreshModulesCatalog(IList<string> pluggableSubmoduleIds)
        {
            // Reset internal filter field then remove all submodules from the view collection
            allPluggableSubmoduleIds = pluggableSubmoduleIds;
            // The old submodules are removed before the new ones are added, so a submodule that is
            // still plugged never appears twice. OrderedCatalog puts submodules after all main
            // modules, so appending them keeps the collection in the same order as OrderedCatalog.
            var unplugCollection = ModulesObservableCollection.Where(m => m.IsSubmodule).ToList();
            foreach (var subModule in unplugCollection)
            {
                ModulesObservableCollection.Remove(subModule);
            }

            // Add all of the pluggable submodules from OrderedCatalog if they are included in pluggableSubmoduleIds.
            var pluginCollection = OrderedCatalog.Where(m => m.IsSubmodule && pluggableSubmoduleIds.Contains(m.Id));
            foreach (var moduleDescriptionViewModel in pluginCollection)
            {
                ModulesObservableCollection.Add(moduleDescriptionViewModel);
            }
        }

        public void ShowPlugInFailedPopUp()
        {
            PopupIsOpen = true;
            FirePropertyChanged(() => PopupIsOpen);

            // The timer stops itself on its first tick, so it closes the popup once, 2.5 s after
            // opening. Every call starts a separate timer.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(2500) };
            timer.Tick += (a, b) =>
            {
                timer.Stop();
                PopupIsOpen = false;
                FirePropertyChanged(() => PopupIsOpen);
            };
            timer.Start();
        }

        public void TryPlugInModule()
        {
            OnDoubleClick?.Invoke(this, System.EventArgs.Empty);
        }

        public event EventHandler OnDoubleClick;

        public bool AllowDrag(object draggedData)
        {
            // Only module descriptions can be dragged from the catalog.
            return draggedData is ModuleDescriptionViewModel;
        }

        public void HandleDrop(DragDropInfo dragDropInfo)
        {
            SelectedCatalogModule = null;
        }

        /// <summary>
        /// Gets the module descriptions for the provided module ids.
        /// </summary>
        public IEnumerable<ModuleDescriptionViewModel> GetModuleDescriptions(IEnumerable<string> moduleIds)
        {
            if (moduleIds == null)
            {
                throw new ArgumentNullException(nameof(moduleIds));
            }

            // This searches the full ModulesCatalog, not the filtered view, and returns items in
            // catalog order. The query is deferred, so moduleIds is enumerated when the result is
            // enumerated.
            return ModulesCatalog.Where(m => moduleIds.Contains(m.Id));
        }

        // As the user changes the search terms, we need to gradually sort and filter out different catalogs for the ListView to bind to.
        // The view itself will be bound to ModulesCatalogView that sorts and filters ModuleObservableCollection.
        readonly PropertyGroupDescription groupByCategoryDescription = new PropertyGroupDescription(GetMemberName<ModuleDescriptionViewModel, string>(c => c.Category));        
        IList<string> allPluggableSubmoduleIds = null;
        ICollectionView modulesCatalogView;
        IList<string> searchTerms;
        string searchText;
        ModuleDescriptionViewModel selectedCatalogModule;

        // Keeps track of all main modules and currently plugged submodules at any given time. Used to binding the CollectView above.
        ObservableCollection<ModuleDescriptionViewModel> modulesObservableCollection;
        /// <summary>
        /// Ordering by a bool puts false first: main modules come before submodules, then they are
        /// sorted by Category and then by Description. The query runs again on every access.
        /// </summary>
        IEnumerable<ModuleDescriptionViewModel> OrderedCatalog => ModulesCatalog.OrderBy(x => x.IsSubmodule).ThenBy(x => x.Category).ThenBy(x => x.Description);
        /// <summary>
        /// Filled once from the catalog order. Later changes to ModulesCatalog reach it only
        /// through RefreshModulesCatalog.
        /// </summary>
        ObservableCollection<ModuleDescriptionViewModel> ModulesObservableCollection => modulesObservableCollection ?? (modulesObservableCollection = new ObservableCollection<ModuleDescriptionViewModel>(OrderedCatalog));

        public CategoriesListViewModel(List<ModuleDescriptionViewModel> modulesCatalog)
        {
            ModulesCatalog = modulesCatalog;
        }

        static string GetMemberName<T, TValue>(Expression<Func<T, TValue>> memberAccess)
        {
            // Accepts only a plain member access; c => c.Category gives "Category". Any other
            // lambda body throws InvalidCastException.
            return ((MemberExpression)memberAccess.Body).Member.Name;
        }

        bool CatalogModulesFilter(object item)
        {
            // Items of any other type arrive as null and are always filtered out.
            return CategoriesListFilter.CheckModuleDescription(item as ModuleDescriptionViewModel, searchTerms, allPluggableSubmoduleIds);
        }

        void CreateSearchAndHighlightingTerms()
        {
            var terms = CategoriesListFilter.SplitSearchTextToTerms(searchText);
            HighlightingTerms = terms.ToList();
            searchTerms = CategoriesListFilter.CreateSearchTerms(terms);
        }

        // When the user successfully modifies the term, refresh needs to be called once, but when the user removes the term we need to
        // reset the grouping to workaround a .Net bug where sorting does not work.
        void SetGroupDescriptionAndRefresh(string theSearchText)
        {
            // Modules are grouped by category only while the search text is empty. Changing
            // GroupDescriptions already refreshes the view, so Refresh is called explicitly only
            // when the grouping stays as it is.
            if (string.IsNullOrEmpty(theSearchText))
            {
                if (!ModulesCatalogView.GroupDescriptions.Any())
                {
                    ModulesCatalogView.GroupDescriptions.Add(groupByCategoryDescription);
                }
                else
                {
                    ModulesCatalogView.Refresh();
                }
            }
            else
            {
                if (ModulesCatalogView.GroupDescriptions.Any())
                {
                    ModulesCatalogView.GroupDescriptions.Clear();
                }
                else
                {
                    ModulesCatalogView.Refresh();
                }
            }
        }
    }
}
