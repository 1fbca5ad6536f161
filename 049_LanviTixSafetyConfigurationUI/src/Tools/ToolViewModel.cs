/*
 * Keeps the editable settings of one tool of one controller in step with the tool monitoring app
 * services: its name, its activation, its TCP coordinates with their units, and its sphere view
 * models. The constructor loads everything from the tool DTO, then subscribes to name, activation,
 * TCP, sphere and safety option events, and Dispose removes exactly those subscriptions. Edits
 * flow out through the property setters, which call the app service. Changes flow back in through
 * the event handlers, which filter on tool number and controller ID and then assign through the
 * same setters. Selection is shared between the TCP and at most one sphere.
 */
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LanviTix.SafetyConfiguration.UI.Tools
{
    /// <summary>
    /// Represents one tool. Provides the binding to the usersettings, holds tool data
    /// </summary>
    public sealed class ToolViewModel : InputErrorAware, IDisposable
    {
        private readonly ISafetyOptionProvider safetyOptionProvider;
        private readonly IToolMonitoringSpheresAppServiceOptionProxy spheresAppService;
        private readonly IToolMonitoringAppServiceOptionProxy toolsAppService;
        private bool activation;

        /// <summary>
        /// Set by the first Dispose call, so later calls skip the unsubscribe and cleanup.
        /// </summary>
        private bool disposed;

        private string name;

        /// <summary>
        /// Holds the sphere currently flagged IsSelected, or null. SelectSphere and TcpSelected use
        /// it to keep at most one sphere flagged at a time.
        /// </summary>
        private SphereViewModel selectedSphere;

        private bool sphereConfigurationVisible;

        private bool tcpSelected;

        private double tcpX;

        private string tcpXUnit;

        private double tcpY;

        private string tcpYUnit;

        private double tcpZ;

        private string tcpZUnit;
        public ToolViewModel(uint toolNumber, string controllerId, IToolMonitoringAppServiceOptionProxy toolsAppService,
            IToolMonitoringSpheresAppServiceOptionProxy spheresAppService, ISafetyOptionProvider safetyOptionProvider)
        {
            // Tool numbers start at 1, so 0 is rejected before any service is touched.
            if (toolNumber < 1)
            {
                throw new ArgumentException(
                    $"ToolNumber have to be at least 1. Actual number is {toolNumber}.");
            }

            ControllerId = controllerId ?? throw new ArgumentNullException(nameof(controllerId),
              "Controller ID must be specified.");
            // The services are stored before LoadSafetyData runs because the property setters it
            // triggers call toolsAppService.
            this.toolsAppService = toolsAppService;
            this.spheresAppService = spheresAppService;
            this.safetyOptionProvider = safetyOptionProvider;
            // Loading goes through the public setters, so each loaded value that differs from the
            // field default is also sent to the app service and raises its change notification.
            // Listeners are attached only after loading.
            LoadSafetyData(toolNumber);
            AddListeners();
            // The sphere section starts visible or hidden according to the option package
            // installed on this controller.
            SetOptionSpecificVisibility(safetyOptionProvider.GetInstalledSafetyOptionPackage(controllerId).SafetyOptionType);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                // Removes each handler that AddListeners attached, so the app services and the
                // option provider stop calling into this instance.
                toolsAppService.ToolNameChanged -= ToolsAppServiceToolNameChanged;
                toolsAppService.ToolActivationChanged -= ToolsAppServiceToolActivationChanged;
                toolsAppService.ToolTcpChanged -= ToolsAppServiceTcpChanged;
                spheresAppService.SphereDeleted -= AppService_SphereDeleted;
                spheresAppService.SphereAdded -= AppService_SphereAdded;
                safetyOptionProvider.SafetyOptionsChanged -= OnSafetyOptionChanged;

                foreach (var sphereViewModel in Spheres)
                {
                    sphereViewModel.ResetErrors();
                    sphereViewModel.Dispose();
                }

                Spheres.Clear();
                RestoreValidValues();
            }

            disposed = true;
        }

        public bool Activation
        {
            get => activation;
            set
            {
                // Setting the same value returns early without a service call. A real change is
                // stored, pushed to the app service and then announced.
                if (value == activation)
                {
                    return;
                }

                activation = value;
                toolsAppService.SetToolActivation(activation, ToolNumber, ControllerId);
                NotifyOfPropertyChange(() => Activation);
            }
        }

        public string ControllerId { get; }

        /// <summary>
        /// Is used for the name field in the user settings
        /// </summary>
        public string Name
        {
            get => name;

            set
            {
                // string.Equals treats two nulls as equal, so setting a null name while it is
                // already null makes no RenameTool call.
                if (string.Equals(value, name))
                {
                    return;
                }

                name = value;

                // The tool is renamed in the app service on every change, including changes
                // applied from the name event handler.
                toolsAppService.RenameTool(name, ToolNumber, ControllerId);
                NotifyOfPropertyChange(() => Name);
            }
        }

        public bool SphereConfigurationVisible
        {
            get => sphereConfigurationVisible;

            set
            {
                if (value == sphereConfigurationVisible)
                {
                    return;
                }

                sphereConfigurationVisible = value;
                NotifyOfPropertyChange(() => SphereConfigurationVisible);
            }
        }

        /// <summary>
        /// Created in LoadSafetyData. Sphere events add and remove items, and Dispose empties it.
        /// </summary>
        public ObservableCollection<SphereViewModel> Spheres { get; private set; }

        public bool TcpSelected
        {
            get => tcpSelected;

            set
            {
                // Selecting the TCP clears the sphere highlight, so the TCP and a sphere are never
                // highlighted together. selectedSphere is cleared as well.
                if (value && selectedSphere != null)
                {
                    selectedSphere.IsSelected = false;
                    selectedSphere = null;
                }

                tcpSelected = value;
                NotifyOfPropertyChange(() => TcpSelected);
            }
        }

        /// <summary>
        /// Is used for the x field in the user settings
        /// </summary>
        public double TcpX
        {
            get => tcpX;

            set
            {
                // Object.Equals compares the boxed values, so assigning an unchanged coordinate
                // skips both SetTcp and the notification.
                if (Equals(tcpX, value))
                {
                    return;
                }

                tcpX = value;
                // UpdateTcp sends all three coordinates together. For example, changing TcpX to 5
                // while Y and Z are 1 and 2 sends (5, 1, 2).
                UpdateTcp();
                NotifyOfPropertyChange(() => TcpX);
            }
        }

        public string TcpXUnit
        {
            get => tcpXUnit;

            // Units are set only from the tool DTO or from TCP events inside this class, never
            // through the binding.
            private set
            {
                if (value == tcpXUnit)
                {
                    return;
                }

                tcpXUnit = value;
                NotifyOfPropertyChange(() => TcpXUnit);
            }
        }

        /// <summary>
        /// Is used for the y field in the user settings
        /// </summary>
        public double TcpY
        {
            get => tcpY;

            set
            {
                if (Equals(tcpY, value))
                {
                    return;
                }

                tcpY = value;
                // Takes the same path as TcpX, so SetTcp again receives all three coordinates.
                UpdateTcp();
                NotifyOfPropertyChange(() => TcpY);
            }
        }

        public string TcpYUnit
        {
            get => tcpYUnit;

            private set
            {
                if (value == tcpYUnit)
                {
                    return;
                }

                tcpYUnit = value;
                NotifyOfPropertyChange(() => TcpYUnit);
            }
        }

        /// <summary>
        /// Is used for the z field in the user settings
        /// </summary>
        public double TcpZ
        {
            get => tcpZ;

            set
            {
                if (Equals(tcpZ, value))
                {
                    return;
                }

                tcpZ = value;
                UpdateTcp();
                NotifyOfPropertyChange(() => TcpZ);
            }
        }

        public string TcpZUnit
        {
            get => tcpZUnit;

            private set
            {
                if (value == tcpZUnit)
                {
                    return;
                }

                tcpZUnit = value;
                NotifyOfPropertyChange(() => TcpZUnit);
            }
        }

        /// <summary>
        /// Taken from the loaded tool DTO in LoadSafetyData rather than from the constructor
        /// argument, and every event handler compares against it.
        /// </summary>
        public uint ToolNumber { get; private set; }

        /// <summary>
        /// Is called if the TCP should be highlighted
        /// </summary>
        public void HighlightTcp()
        {
            // Only marks the TCP locally. Unlike SelectTcp, it publishes no message.
            TcpSelected = true;
        }

        public void SelectSphere(uint sphereId)
        {
            // The TCP highlight is always cleared first, even when the requested sphere is the one
            // already selected.
            TcpSelected = false;

            // An unknown id gives null, which clears the previous selection and leaves none. For
            // example, selecting id 7 when only spheres 1 and 2 exist deselects the current
            // sphere.
            var sphere = Spheres.FirstOrDefault(s => s.SphereId == sphereId);

            // Re-selecting the current sphere returns without touching its IsSelected flag.
            if (Equals(selectedSphere, sphere))
            {
                return;
            }

            if (selectedSphere != null)
            {
                selectedSphere.IsSelected = false;
            }

            selectedSphere = sphere;

            if (selectedSphere == null)
            {
                return;
            }

            selectedSphere.IsSelected = true;
        }

        public void SelectTcp()
        {
            // Publishes a TCP selection message for this tool and controller through the
            // Caliburn.Micro event aggregator resolved from IoC. This method does not change
            // TcpSelected itself.
            IoC.Get<IEventAggregator>()
                .Publish(new ToolTcpViewSelectionMessage(ToolNumber, ControllerId));
        }

        private void AddListeners()
        {
            toolsAppService.ToolNameChanged += ToolsAppServiceToolNameChanged;
            toolsAppService.ToolActivationChanged += ToolsAppServiceToolActivationChanged;
            toolsAppService.ToolTcpChanged += ToolsAppServiceTcpChanged;
            spheresAppService.SphereDeleted += AppService_SphereDeleted;
            spheresAppService.SphereAdded += AppService_SphereAdded;
            safetyOptionProvider.SafetyOptionsChanged += OnSafetyOptionChanged;
        }

        private void AddNewSphereViewModel(uint sphereId)
        {
            // Each sphere view model gets this tool's number and controller so it can address its
            // sphere in the spheres app service.
            var sphere = new SphereViewModel(sphereId, ToolNumber, ControllerId, spheresAppService);
            Spheres.Add(sphere);
        }

        private void AppService_SphereAdded(object sender, SphereEventArgs e)
        {
            // Sphere events for another tool or another controller are ignored.
            if (!e.ToolNumber.Equals(ToolNumber) || !e.ControllerId.Equals(ControllerId))
            {
                return;
            }

            AddNewSphereViewModel(e.SphereId);
        }

        private void AppService_SphereDeleted(object sender, SphereEventArgs e)
        {
            if (!e.ToolNumber.Equals(ToolNumber) || !e.ControllerId.Equals(ControllerId))
            {
                return;
            }

            // If the sphere being removed is the highlighted one, a TCP selection message is
            // published before it is removed.
            if (selectedSphere?.SphereId.Equals(e.SphereId) == true && selectedSphere.IsSelected)
            {
                SelectTcp();
            }

            // An id with no matching view model gives null. Dispose is then skipped, and
            // Remove(null) leaves the collection unchanged.
            var sphere = Spheres.FirstOrDefault(s => s.SphereId.Equals(e.SphereId));
            sphere?.Dispose();
            Spheres.Remove(sphere);

            // Every remaining sphere refreshes its name after a removal.
            foreach (var sphereViewModel in Spheres)
            {
                sphereViewModel.UpdateSphereName();
            }
        }

        private void LoadSafetyData(uint toolNumber)
        {
            var safetyTool = toolsAppService.GetToolDto(toolNumber, ControllerId);
            ToolNumber = safetyTool.ToolNumber;
            Name = safetyTool.Name;
            TcpX = safetyTool.TcpX.Value;
            TcpY = safetyTool.TcpY.Value;
            TcpZ = safetyTool.TcpZ.Value;
            TcpXUnit = safetyTool.TcpX.Unit;
            TcpYUnit = safetyTool.TcpY.Unit;
            TcpZUnit = safetyTool.TcpZ.Unit;
            Activation = safetyTool.Activation;

            // The collection always exists after loading, even when no spheres are added to it.
            Spheres = new ObservableCollection<SphereViewModel>();

            // When the DTO has no sphere data, or when EvaluateOption returns false for this
            // controller, the tool keeps an empty sphere list.
            if (safetyTool.Spheres == null || !spheresAppService.EvaluateOption(ControllerId))
            {
                return;
            }

            foreach (var safetyToolSphereDtoWithValueObjects in safetyTool.Spheres)
            {
                // View models are keyed by the sphere id that the service maps from the DTO's
                // sphere number, not by the number itself.
                var interfaceIndex = spheresAppService.GetSphereIdBySphereNumber(
                    safetyToolSphereDtoWithValueObjects.SphereNumber, toolNumber, ControllerId);
                AddNewSphereViewModel(interfaceIndex);
            }
        }

        private void OnSafetyOptionChanged(object sender, Contracts.OptionHandling.SafetyOptionChangedEventArgs e)
        {
            // Events flagged IsUpdate leave the visibility as it is. Only other option changes
            // re-evaluate it.
            if (e.IsUpdate)
            {
                return;
            }

            SetOptionSpecificVisibility(e.NewSafetyOption);
        }

        private void SetOptionSpecificVisibility(Contracts.Enums.SafetyOptionType newOption)
        {
            // Dcs shows the sphere configuration and Wss hides it. Any other option type leaves
            // the current visibility unchanged.
            if (newOption == Contracts.Enums.SafetyOptionType.Dcs)
            {
                SphereConfigurationVisible = true;
            }

            if (newOption == Contracts.Enums.SafetyOptionType.Wss)
            {
                SphereConfigurationVisible = false;
            }
        }

        private void ToolsAppServiceTcpChanged(object sender, ToolEventArgs e)
        {
            if (!e.ToolNumber.Equals(ToolNumber) || !e.ControllerId.Equals(ControllerId))
            {
                return;
            }
            // With no validation info, the new coordinates and units are read from the sender,
            // which must be a tool DTO. Any other sender is ignored.
            if (e.ValidationInfo == null)
            {
                if (!(sender is ISafetyToolDtoWithValueObjects safetyToolDtoWithValueObjects))
                {
                    return;
                }
                TcpX = safetyToolDtoWithValueObjects.TcpX.Value;
                TcpY = safetyToolDtoWithValueObjects.TcpY.Value;
                TcpZ = safetyToolDtoWithValueObjects.TcpZ.Value;
                TcpXUnit = safetyToolDtoWithValueObjects.TcpX.Unit;
                TcpYUnit = safetyToolDtoWithValueObjects.TcpY.Unit;
                TcpZUnit = safetyToolDtoWithValueObjects.TcpZ.Unit;
                return;
            }
            // With validation info, each coordinate's result is checked under its property name
            // before the validated value and unit are adopted.
            CheckValidationResult(nameof(TcpX), e.ValidationInfo.TcpXValidation);
            CheckValidationResult(nameof(TcpY), e.ValidationInfo.TcpYValidation);
            CheckValidationResult(nameof(TcpZ), e.ValidationInfo.TcpZValidation);

            // Assigning through the setters calls SetTcp again whenever a validated value differs
            // from the current one.
            TcpX = e.ValidationInfo.TcpXValidation.ValidatedValue;
            TcpY = e.ValidationInfo.TcpYValidation.ValidatedValue;
            TcpZ = e.ValidationInfo.TcpZValidation.ValidatedValue;

            TcpXUnit = e.ValidationInfo.TcpXValidation.Unit;
            TcpYUnit = e.ValidationInfo.TcpYValidation.Unit;
            TcpZUnit = e.ValidationInfo.TcpZValidation.Unit;
        }

        private void ToolsAppServiceToolActivationChanged(object sender, ToolEventArgs e)
        {
            // Activation changes are taken only from a tool DTO sender and only for this tool and
            // controller. No validation info is consulted.
            if (sender is ISafetyToolDtoWithValueObjects safetyToolDtoWithValueObjects)
            {
                if (e.ToolNumber.Equals(ToolNumber) && e.ControllerId.Equals(ControllerId))
                {
                    Activation = safetyToolDtoWithValueObjects.Activation;
                }
            }
        }

        private void ToolsAppServiceToolNameChanged(object sender, ToolEventArgs e)
        {
            if (!e.ToolNumber.Equals(ToolNumber) || !e.ControllerId.Equals(ControllerId))
            {
                return;
            }

            // Works like the TCP handler. With no validation info, the name is read from a tool
            // DTO sender. Otherwise the validated name is checked and then adopted.
            if (e.ValidationInfo == null)
            {
                if (sender is ISafetyToolDtoWithValueObjects safetyToolDtoWithValueObjects)
                {
                    Name = safetyToolDtoWithValueObjects.Name;
                }

                return;
            }

            CheckValidationResult(nameof(Name), e.ValidationInfo.ToolNameValidation);

            // Going through the Name setter renames the tool in the app service again if the
            // validated name differs from the current one.
            Name = e.ValidationInfo.ToolNameValidation.ValidatedValue;
        }

        private void UpdateTcp()
        {
            // Units are not passed. Only the three values, the tool number and the controller go
            // to the service.
            toolsAppService.SetTcp(TcpX, TcpY, TcpZ, ToolNumber, ControllerId);
        }
    }
}
