/*
 * Base for view models that list the visible parameters of a domain object and filter them by
 * group. Parameters is wrapped by a collection view whose filter asks GroupsFilter. GroupsFilter
 * refreshes that view whenever its selection changes. Derived classes fill Parameters, typically
 * from GetParameters, and decide dirtiness and saving. Undo and culture updates are passed to
 * every parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using BelneVel.Atoms;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Common.LockHandling;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    ///     Base of the view models that show the parameters of one domain object, grouped and filterable by group.
    /// </summary>
    public abstract class DomainObjectViewModelBase : NotifyPropertyChanged, ICanSave, IDisposable
    {
        private bool showFooter;

        protected DomainObjectViewModelBase(IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
        {
            ServiceProvider = serviceProvider;
            ResolveResource = resolveResource;
            ViewModelCreator = new PropertyViewModelCreator(serviceProvider, resolveResource, canParameterEditCondition);
            Parameters = new ObservableCollection<PropertyViewModel>();
            // The view reads Parameters directly, so adding or removing parameters shows up
            // without creating a new view.
            CollectionView = new ListCollectionView(Parameters) { Filter = IsInSelectedGroup };
            // The callback refreshes the view, which reapplies IsInSelectedGroup after every group
            // filter change.
            GroupsFilter = new GroupsFilter(() => CollectionView.Refresh());
        }

        public event EventHandler IsDirtyChanged;

        public abstract bool IsDirty { get; }

        public ObservableCollection<PropertyViewModel> Parameters { get; }

        public ICollectionView CollectionView { get; }

        public GroupsFilter GroupsFilter { get; }

        public bool ShowFooter
        {
            get { return showFooter; }
            // Raises PropertyChanged even when the value is unchanged.
            set
            {
                showFooter = value;
                FirePropertyChanged(() => ShowFooter);
            }
        }

        public IServiceProvider ServiceProvider { get; }

        protected Func<string, string> ResolveResource { get; }

        protected PropertyViewModelCreator ViewModelCreator { get; }

        protected IAccessRightsManager AccessRightsManager
        {
            // Yields null when the provider has no IAccessRightsManager or returns another type.
            get { return ServiceProvider.GetService(typeof(IAccessRightsManager)) as IAccessRightsManager; }
        }

        public abstract void Save();

        public abstract void UpdateParameters();

        /// <summary>
        /// Takes back the unsaved edits of every parameter.
        /// </summary>
        public virtual void UndoChanges()
        {
            foreach (var parameter in Parameters)
            {
                parameter.UndoChanges();
            }
        }

        /// <summary>
        ///     Resolves the culture dependent texts of all parameters again.
        /// </summary>
        public virtual void UpdateCultureDependentValues()
        {
            foreach (var parameter in Parameters)
            {
                parameter.UpdateCultureDependentValues();
            }

            // Group choices are rebuilt from the parameters' current groups after their texts are
            // updated, and the refresh then reapplies the filter.
            GroupsFilter.Update(System.Linq.Enumerable.Select(Parameters, p => p.Group));
            CollectionView.Refresh();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty hook; derived classes release their resources here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        protected void RaiseIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        protected IEnumerable<PropertyViewModel> GetParameters(INamedDomainObject domainObject)
        {
            return GetParameters(domainObject.PropertiesRoot);
        }

        /// <summary>
        ///     Creates the visible parameter view models of a properties node: its properties, then its sub nodes; structs and
        ///     node lists get one view model, plain sub nodes are walked through.
        /// </summary>
        protected IEnumerable<PropertyViewModel> GetParameters(IPropertiesNode node)
        {
            // A missing properties root yields nothing instead of throwing.
            if (node == null)
            {
                yield break;
            }

            foreach (var property in node.Properties)
            {
                var viewModel = ViewModelCreator.Create(property, this);
                // The creator may return null for a property it cannot show; null and invisible
                // results are skipped.
                if (viewModel != null && viewModel.IsVisible)
                {
                    yield return viewModel;
                }
            }

            foreach (var subNode in node.Nodes)
            {
                // Structs and node lists are edited as a whole, so their children are not walked.
                if (subNode.ContainsMetaData("IsStruct") || subNode.ContainsMetaData("IsNodeList"))
                {
                    var viewModel = ViewModelCreator.Create(subNode, this);
                    if (viewModel != null && viewModel.IsVisible)
                    {
                        yield return viewModel;
                    }
                }
                else
                {
                    foreach (var viewModel in GetParameters(subNode))
                    {
                        yield return viewModel;
                    }
                }
            }
        }

        private bool IsInSelectedGroup(object item)
        {
            var parameter = item as PropertyViewModel;
            // Items that are not PropertyViewModels always pass; otherwise a parameter shows when
            // all groups are shown or its group is checked.
            return parameter == null || GroupsFilter.ShowsAll || GroupsFilter.IsChecked(parameter.Group);
        }
    }
}
