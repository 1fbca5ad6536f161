/*
 * Runs the document-area configuration screen. For a given item it collects every exported
 * configuration editor and property resolver that can handle it, loads the editors into Editors
 * and puts each resolver's property box into its own page of Properties. A new load first unloads
 * the current editors and disposes the current boxes, but an item that nothing handles leaves the
 * screen as it is. The screen follows the global selection, reloading for the first selected
 * object, and unloads when the solution closes or a configuration pane starts closing. Services
 * are resolved lazily from the IoC container; the constructor subscribes to three events and
 * Dispose, or the finalizer, unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using JetBrains.Annotations;
using Caliburn.Micro;
using Syritia.Components;
using BelneVel.AtomsServicesInterfaces;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Properties.Screens.Configuration
{
    /// <summary>
    /// The view model for the configuration screen
    /// </summary>
    [Export(typeof(IDockableScreen)), UsedImplicitly]
    internal class ConfigurationViewModel : DockableScreen, IDisposable, IDocumentContent
    {
        #region cached services
        private IAtomsServices atomsServices;
        private ISyritiaComponentFramework componentFramework;
        private bool disposed;
        private IDockAwareWindowManager windowManager;
        private ISelectionManager globalSelectionManager;
        #endregion


        private ObservableCollection<IConfigurationEditor> editors = new ObservableCollection<IConfigurationEditor>();
        /// <summary>
        /// LoadConfigurations gives each page a single property box; PropertyBoxes reads the boxes
        /// back out of these pages.
        /// </summary>
        private ObservableCollection<List<object>> properties = new ObservableCollection<List<object>>();

        public bool CanDropToDocumentHost { get; set; } = true;


        [ImportingConstructor]
        public ConfigurationViewModel()
        {
            PaneLocation = DesiredPaneLocation.Document;
            DisplayName = global::LanviTix.Properties.Properties.Resources.ConfigurationScreenTitle;

            // Reading these properties resolves the services during construction, which fills the
            // globalSelectionManager field that OnSelectionChanged reads directly.
            GlobalSelectionManager.SelectionChanged += OnSelectionChanged;
            AtomsServices.ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
            WindowManager.DockPaneClosing += OnDockPaneClosing;
        }

        ~ConfigurationViewModel()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool CanDragFromDocumentHost { get; set; }

        public ObservableCollection<IConfigurationEditor> Editors
        {
            get { return editors; }
            private set
            {
                editors = value;
                NotifyOfPropertyChange(() => Editors);
            }
        }

        public ObservableCollection<List<object>> Properties
        {
            get { return properties; }
            private set
            {
                properties = value;
                NotifyOfPropertyChange(() => Properties);
            }
        }

        private IAtomsServices AtomsServices
        {
            get
            {
                // Resolved through the component framework rather than the container; a service of
                // another type yields null through the as cast.
                return atomsServices ??
                    (atomsServices = ComponentFramework.GetService(typeof(IAtomsServices)) as IAtomsServices);
            }
        }

        private ISyritiaComponentFramework ComponentFramework
        {
            get { return componentFramework ?? (componentFramework = IoC.Get<ISyritiaComponentFramework>()); }
        }

        private ISelectionManager GlobalSelectionManager
        {
            get { return globalSelectionManager ?? (globalSelectionManager = IoC.Get<ISelectionManager>()); }
        }

        private IEnumerable<IPropertyBox> PropertyBoxes
        {
            get
            {
                // A separate list is built, so the boxes can be disposed before the pages are
                // cleared.
                var result = new List<IPropertyBox>();

                foreach (var page in Properties)
                {
                    foreach (var item in page)
                    {
                        if (item is IPropertyBox propertyBox)
                        {
                            result.Add(propertyBox);
                        }
                    }
                }

                return result;
            }
        }

        private IDockAwareWindowManager WindowManager
        {
            get { return windowManager ?? (windowManager = IoC.Get<IDockAwareWindowManager>()); }
        }

        public void Clear()
        {
            UnloadConfigurations();
        }

        public void Show(object configItem)
        {
            LoadConfigurations(configItem);

            // Loading comes first; when nothing handles the item the document still opens with its
            // previous content.
            WindowManager.ShowDocumentHostContent(DisplayName, this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag turns repeated Dispose calls into no-ops.
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeManagedResources();
                }
                // Runs on both paths, so event handlers are removed by the finalizer as well.
                DisposeUnmanagedResources();

                disposed = true;
            }
        }

        protected virtual void DisposeManagedResources()
        {
            UnloadConfigurations();
        }

        protected virtual void DisposeUnmanagedResources()
        {
            GlobalSelectionManager.SelectionChanged -= OnSelectionChanged;
            AtomsServices.ObjectStore.Solution.SolutionClosed -= OnSolutionClosed;
            WindowManager.DockPaneClosing -= OnDockPaneClosing;
        }

        private void LoadConfigurations(object configItem)
        {
            // These locals hide the fields; both filters run before anything is unloaded.
            var editors = IoC.GetAll<IConfigurationEditor>().Where(x => x.CanHandle(configItem)).ToList();
            var propertyResolvers = IoC.GetAll<IConfigurationPropertyResolver>().Where(x => x.CanHandle(configItem)).ToList();
            // Returning early keeps the current configuration on screen when the new item is one
            // that no editor or resolver handles.
            if (editors.Count == 0 && propertyResolvers.Count == 0)
            {
                return;
            }

            UnloadConfigurations();

            foreach (var editor in editors)
            {
                editor.Load(configItem);
                Editors.Add(editor);
            }

            foreach (var resolver in propertyResolvers)
            {
                var propertyBox = resolver.GetProperties(configItem);

                var properties = new List<object> { propertyBox };

                Properties.Add(properties);
            }
        }

        private void OnDockPaneClosing(object sender, PaneClosingEventArgs e)
        {
            // Any closing pane whose data context is a ConfigurationViewModel triggers the unload,
            // not only the pane for this instance.
            if (sender is ContentPane pane && (pane.DataContext is ConfigurationViewModel))
            {
                UnloadConfigurations();
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            var selectedItems = globalSelectionManager.GetAllSelected();
            // An empty selection leaves the current content in place; with several objects
            // selected, only the first is loaded.
            if (selectedItems.Length > 0)
            {
                LoadConfigurations(selectedItems[0]);
            }
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            UnloadConfigurations();
        }

        private void UnloadConfigurations()
        {
            // Each editor gets its Unload call before the collection is emptied.
            foreach (var iop in Editors)
            {
                iop.Unload();
            }

            Editors.Clear();

            foreach (var page in PropertyBoxes)
            {
                // Null pages are skipped.
                page?.Dispose();
            }

            Properties.Clear();
        }
    }
}
