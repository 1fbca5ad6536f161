/*
 * Feeds a property-editor panel with the active tools of one controller, chosen by selecting a
 * tool-monitoring designator, plus a text summary of that controller's sphere pool.
 * SetActiveObjects switches the shown controller: it disposes the previous tool view models, wraps
 * each active tool DTO through the factory, refreshes the sphere text and hands the controller to
 * the overview view model. Events from the sphere service, the tools service and the controller
 * tracker are subscribed in the constructor and filtered by the stored controllerId, so only the
 * shown controller's changes add, remove or refresh entries. A null controllerId means nothing is
 * shown, and every handler returns early then. Two value converters turn a sphere list into
 * "enabled / total" text and tooltip text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using LanviTix.SafetyConfiguration.UI.Overview;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.SafetyConfiguration.UI.Tools
{
    /// <summary>
    /// The two Export attributes let MEF resolve the same class through IPropertyEditor and through
    /// its concrete type.
    /// </summary>
    [Export(typeof(IPropertyEditor))]
    [Export(typeof(ToolMonitoringOverviewViewModel))]
    public sealed class ToolMonitoringOverviewViewModel : PropertyChangedBase, IPropertyEditor
    {
        private readonly IDeviceControllerTracker controllerTracker;
        private readonly IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;
        private readonly IToolMonitoringAppServiceOptionProxy toolsAppService;
        private readonly IToolViewModelFactory toolsViewModelFactory;
        /// <summary>
        /// Null while no designator is selected; each item subscribes to a service event, so items
        /// are disposed before being dropped.
        /// </summary>
        private ObservableCollection<ToolOverviewViewModel> activeTools;
        /// <summary>
        /// The controller currently shown; every event handler compares against it and ignores
        /// other controllers.
        /// </summary>
        private string controllerId;
        private string spherePoolInfo;

        [ImportingConstructor]
        public ToolMonitoringOverviewViewModel([Import] IToolMonitoringAppServiceOptionProxy toolsAppService, [Import] IToolMonitoringSpheresAppServiceOptionProxy spheresAppService,
            [Import] IToolViewModelFactory toolsViewModelFactory, [Import] IOverviewViewModel overviewViewModel, [Import] IDeviceControllerTracker controllerTracker)
        {
            this.toolsAppService = toolsAppService;
            this.spheresAppService = spheresAppService;
            this.toolsViewModelFactory = toolsViewModelFactory;
            this.controllerTracker = controllerTracker;

            OverviewViewModel = overviewViewModel;
            // Handlers are live from construction on and rely on controllerId being null until
            // SetActiveObjects sets it.
            SubscribeEvents();
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Only designators are accepted; SetActiveObjects treats any other item as clearing the
        /// selection.
        /// </summary>
        public bool CanHandle(object obj)
        {
            return obj is ISafetyToolMonitoringDesignator;
        }

        public void SortProperties(SortOrder sortOrder)
        {
        }

        public void SetFilter(string filterText)
        {
        }

        public void SetActiveObjects(object item, IList<INamed> items)
        {
            if (item is ISafetyToolMonitoringDesignator designator)
            {
                // Set first because UpdateSpherePoolInfo below reads the field rather than taking
                // a parameter.
                controllerId = designator.ControllerId;

                // Disposing before Clear releases each old view model's ToolActivationChanged
                // subscription; Clear alone would only drop references.
                if (ActiveTools != null)
                {
                    foreach (var tool in ActiveTools)
                    {
                        tool.Dispose();
                    }

                    ActiveTools.Clear();
                }

                // Only ToolNumber from each DTO is passed on. The Select is lazy and runs when the
                // ObservableCollection constructor enumerates it.
                var toolDtos = toolsAppService
                    .GetActiveToolDtos(controllerId)
                    .Select(t => toolsViewModelFactory.CreateToolViewModelForOverview(t.ToolNumber, controllerId));
                // A new collection is assigned rather than refilled, so bindings see a single
                // ActiveTools change.
                ActiveTools = new ObservableCollection<ToolOverviewViewModel>(toolDtos);
                UpdateSpherePoolInfo();
                OverviewViewModel.SetControllerContext(controllerId);
            }
            else
            {
                // Any non-designator item, null included, clears tools, sphere text and the
                // overview's controller context.
                controllerId = null;
                if (ActiveTools != null)
                {
                    foreach (var tool in ActiveTools)
                    {
                        tool.Dispose();
                    }
                }

                ActiveTools?.Clear();
                ActiveTools = null;
                SpherePoolInfo = null;
                OverviewViewModel.ClearControllerContext();
            }
        }

        public bool TranslateRotateVisibility { get; set; }

        public bool DefinesName => true;

        public ObservableCollection<ToolOverviewViewModel> ActiveTools
        {
            get => activeTools;
            private set
            {
                activeTools = value;
                // Raised on every assignment, including null, so bound views rebind when the
                // collection is replaced.
                NotifyOfPropertyChange(() => ActiveTools);
            }
        }

        public IOverviewViewModel OverviewViewModel { get; }

        public ILockCondition SimulationLock => SimulationLockCondition.Instance;

        public string SpherePoolInfo
        {
            get => spherePoolInfo;
            private set
            {
                spherePoolInfo = value;
                NotifyOfPropertyChange(() => SpherePoolInfo);
            }
        }

        private void AppService_SpherePoolChanged(object sender, SphereEventArgs e)
        {
            // Events for other controllers, or when nothing is shown, are ignored.
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            UpdateSpherePoolInfo();
        }

        private void ControllerTracker_ControllerRemoved(object sender, ControllerChangedEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Removing the shown controller resets tools and sphere text the same way as a
            // deselection does.
            controllerId = null;

            if (ActiveTools != null)
            {
                foreach (var activeTool in ActiveTools)
                {
                    activeTool.Dispose();
                }

                ActiveTools.Clear();
                ActiveTools = null;
            }

            SpherePoolInfo = null;
        }

        private void SubscribeEvents()
        {
            // Add and delete share one handler because either one changes the free slot count.
            spheresAppService.SphereDeleted += AppService_SpherePoolChanged;
            spheresAppService.SphereAdded += AppService_SpherePoolChanged;
            toolsAppService.ToolAdded += ToolsAppServiceToolAdded;
            toolsAppService.ToolDeleted += ToolsAppServiceToolDeleted;
            controllerTracker.ControllerRemoved += ControllerTracker_ControllerRemoved;
        }

        private void ToolsAppServiceToolAdded(object sender, ToolEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // e.ControllerId equals controllerId after the check above; with no list, nothing is
            // added.
            ActiveTools?.Add(toolsViewModelFactory.CreateToolViewModelForOverview(e.ToolNumber, e.ControllerId));
        }

        private void ToolsAppServiceToolDeleted(object sender, ToolEventArgs e)
        {
            if (controllerId == null || !controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // Matches by tool number only, since the controller already matched; an unknown tool
            // or missing list ends the call.
            var toolToRemove = ActiveTools?.FirstOrDefault(vm => vm.ToolNumber.Equals(e.ToolNumber));
            if (toolToRemove == null)
            {
                return;
            }

            // Removed from the list before disposal, so the list no longer references it once its
            // subscription is released.
            ActiveTools.Remove(toolToRemove);
            toolToRemove.Dispose();
        }

        private void UpdateSpherePoolInfo()
        {
            // Empty string, not null, when the sphere option does not apply; null is kept for "no
            // controller shown".
            if (!spheresAppService.EvaluateOption(controllerId))
            {
                SpherePoolInfo = string.Empty;
            }
            else
            {
                // The free slot count is the first format argument and the per-controller maximum
                // is the second.
                SpherePoolInfo = string.Format(Properties.Resources.SpherePoolInfoOverview, spheresAppService.CountFreeSphereSlots(controllerId),
                    spheresAppService.MaxSphereCountPerController(controllerId));
            }
        }
    }

    /// <summary>
    /// For a sphere list with 3 of 5 spheres monitored, returns "3 / 5"; any other value, null
    /// included, gives an empty string.
    /// </summary>
    public class ToolOverviewSphereConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case IList<ISafetyToolSphereDtoWithValueObjects> enabledSpheres:
                    return $"{enabledSpheres.Count(s => s.MonitoringEnabled)} / {enabledSpheres.Count}";
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only, so bindings using this converter must not write back.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Uses the same monitored/total counts as the text converter, formatted through a resource
    /// string for the tooltip.
    /// </summary>
    public class ToolOverviewSphereToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case IList<ISafetyToolSphereDtoWithValueObjects> enabledSpheres:
                    return string.Format(Properties.Resources.ActiveAndTotalSpheresToolTip, enabledSpheres.Count(s => s.MonitoringEnabled),
                        enabledSpheres.Count);
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
