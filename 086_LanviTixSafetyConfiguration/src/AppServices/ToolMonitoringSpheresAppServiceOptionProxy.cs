/*
 * Guards the sphere service behind a safety option package: every sphere operation first asks the
 * option provider whether the SafeoperationAndVariableTools package is installed on the given
 * controller. If it is not, the call throws NotSupportedByOptionException; if it is, the call is
 * passed unchanged to the imported core service. Sphere events are not wrapped; subscriptions go
 * straight to the core service. The proxy also subscribes to the option provider and re-raises its
 * option-change notifications, leaving out those marked as updates.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.Enums;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.OptionHandling;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace LanviTix.SafetyConfiguration.AppServices {
    /// <summary>
    /// Exported only under the proxy interface, even though it also implements
    /// IToolMonitoringSpheresAppService. Importing that plain interface therefore yields the core
    /// service, which is what the constructor relies on.
    /// </summary>
    [Export(typeof(IToolMonitoringSpheresAppServiceOptionProxy))]
    public class ToolMonitoringSpheresAppServiceOptionProxy
        : IToolMonitoringSpheresAppServiceOptionProxy,
          IToolMonitoringSpheresAppService {

        /// <summary>
        /// Holds the service that does the work; every method forwards here after the option check
        /// passes.
        /// </summary>
        private readonly IToolMonitoringSpheresAppService coreService;
        /// <summary>
        /// Queried once per call; its change event is also relayed through SafetyOptionsChanged.
        /// </summary>
        private readonly ISafetyOptionProvider optionManager;

        [ImportingConstructor]
        public ToolMonitoringSpheresAppServiceOptionProxy([Import(typeof(ISafetyOptionProvider))]
                                                          ISafetyOptionProvider optionManager,
                                                          [Import(typeof(IToolMonitoringSpheresAppService))]
                                                          IToolMonitoringSpheresAppService coreService) {

            this.optionManager = optionManager;
            this.coreService = coreService;
            // Subscribed in the constructor, so option changes are relayed for as long as the
            // proxy exists.
            this.optionManager.SafetyOptionsChanged += this.OnSafetyOptionsChanged;
        }

        /// <summary>
        /// Raised with the option provider's own sender and arguments; update notifications never
        /// reach it.
        /// </summary>
        public event EventHandler<SafetyOptionChangedEventArgs> SafetyOptionsChanged;

        /// <summary>
        /// These accessors store handlers on the core service itself. The handlers therefore
        /// receive the core's sphere DTO as sender, and events are not gated by the option check
        /// the methods apply.
        /// </summary>
        public event EventHandler<SphereEventArgs> SphereAdded {
            add {
                this.coreService.SphereAdded += value;
            }

            remove {
                this.coreService.SphereAdded -= value;
            }
        }

        public event EventHandler<SphereEventArgs> SphereCenterPositionChanged {
            add {
                this.coreService.SphereCenterPositionChanged += value;
            }

            remove {
                this.coreService.SphereCenterPositionChanged -= value;
            }
        }

        public event EventHandler<SphereEventArgs> SphereDeleted {
            add {
                this.coreService.SphereDeleted += value;
            }

            remove {
                this.coreService.SphereDeleted -= value;
            }
        }

        public event EventHandler<SphereEventArgs> SphereMonitoringChanged {
            add {
                this.coreService.SphereMonitoringChanged += value;
            }

            remove {
                this.coreService.SphereMonitoringChanged -= value;
            }
        }

        public event EventHandler<SphereEventArgs> SphereRadiusChanged {
            add {
                this.coreService.SphereRadiusChanged += value;
            }

            remove {
                this.coreService.SphereRadiusChanged -= value;
            }
        }

        /// <summary>
        /// Every method follows this pattern: the option check runs first, so nothing in the core
        /// service executes, and no sphere event fires, when the package is missing.
        /// </summary>
        public void AddSphere(uint toolNumber, string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.AddSphere(toolNumber, controllerId);
        }

        public uint CountFreeSphereSlots(string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            return this.coreService.CountFreeSphereSlots(controllerId);
        }

        public void DeleteSphere(uint spherePoolNumber, uint toolNumber, string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.DeleteSphere(spherePoolNumber, toolNumber, controllerId);
        }

        public ISafetyToolSphereDtoWithValueObjects GetSphereDto(uint sphereId, string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            return this.coreService.GetSphereDto(sphereId, controllerId);
        }

        public uint GetSphereIdBySphereNumber(uint sphereNumber, uint toolNumber, string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            return this.coreService.GetSphereIdBySphereNumber(sphereNumber, toolNumber, controllerId);
        }

        public IEnumerable<uint> GetSphereIds(uint toolNumber, string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            return this.coreService.GetSphereIds(toolNumber, controllerId);
        }

        public uint GetSphereNumberBySphereId(uint poolNumber, string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            return this.coreService.GetSphereNumberBySphereId(poolNumber, controllerId);
        }

        public uint MaxSphereCountPerController(string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            return this.coreService.MaxSphereCountPerController(controllerId);
        }

        public uint MaxSpheresPerTool(string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            return this.coreService.MaxSpheresPerTool(controllerId);
        }

        public void SetSphereMonitoring(bool monitoringEnabled, uint sphereId,
                                        uint toolNumber, string controllerId) {

            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.SetSphereMonitoring(monitoringEnabled, sphereId, toolNumber, controllerId);
        }

        public void SetSpherePosition(double x, double y, double z, uint sphereId,
                                      uint toolNumber, string controllerId) {
            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.SetSpherePosition(x, y, z, sphereId, toolNumber, controllerId);
        }

        public void SetSphereRadius(double radius, uint sphereId,
                                    uint toolNumber, string controllerId) {

            if (!this.EvaluateOption(controllerId)) {
                throw new NotSupportedByOptionException("ToolMonitoring is only supported by SafeOperation option package");
            }

            this.coreService.SetSphereRadius(radius, sphereId, toolNumber, controllerId);
        }

        /// <summary>
        /// Not cached: each call queries the provider again, so installing or removing the package
        /// affects the next sphere call immediately. It is public so callers can test support
        /// before calling.
        /// </summary>
        public bool EvaluateOption(string controllerId) {
            return this.optionManager.IsSafetyOptionPackageInstalled(SafetyOptionType.SafeoperationAndVariableTools,
                                                                     controllerId);
        }

        private void OnSafetyOptionsChanged(object sender, SafetyOptionChangedEventArgs e) {
            // Notifications flagged as updates are dropped here; only the others are forwarded.
            if (e.IsUpdate) {
                return;
            }

            this.SafetyOptionsChanged?.Invoke(sender, e);
        }
    }
}
