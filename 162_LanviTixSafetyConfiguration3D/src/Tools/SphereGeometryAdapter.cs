/*
 * Keeps one tool-sphere simulation component in step with the sphere data that the tool monitoring
 * app service holds for one controller, tool number and sphere id. The constructor caches those
 * identities and resolves its services through IoC. It reads the controller's safe-monitoring
 * state, pushes the service's position, radius, material and number onto the geometry, and only
 * then subscribes to events. Service events flow to the geometry after being filtered by
 * controller, tool and sphere id. Geometry events flow back to the service: a move writes a
 * position rounded to one decimal, and invalidation deletes the sphere. Aggregator messages drive
 * highlighting and selection, and a robot exchange reattaches the sphere to the flange. Dispose
 * unsubscribes and deletes the simulation component.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using TelveVo.Create3D;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
using LanviTix.SafetyConfiguration.Contracts.SimComponents;
using LanviTix.SafetyConfiguration.Contracts.ToolMonitoring;

namespace LanviTix.SafetyConfiguration._3D.Tools
{
    /// <summary>
    ///     Represents a sphere simulation geometry.
    /// </summary>
    public sealed partial class SphereGeometryAdapter : IDisposable,
        IHandle<ToolSphereListSelectionMessage>,
        IHandle<ToolSphereListHighlightMessage>
    {
        public SphereGeometryAdapter(ISafetyToolSphereComponent toolSphereComponent)
        {
            toolNumber = toolSphereComponent.ToolNumber;
            this.toolSphereComponent = toolSphereComponent;
            controllerId = toolSphereComponent.ControllerId;
            SphereId = toolSphereComponent.SphereId;

            appService = IoC.Get<IToolMonitoringSpheresAppServiceOptionProxy>();
            eventAggregator = IoC.Get<IEventAggregator>();
            selectionManager = IoC.Get<ISelectionManager>();
            sphereMaterials = IoC.Get<ISphereFeatureMaterial>();
            safeMonitoringService = IoC.Get<ISafeMonitoringAppServiceOptionProxy>();
            robotExchangeHandler = IoC.Get<ISafetyConfigRobotExchangeHandler>();
            // This is read before InitSphereGeometry, because UpdateGeometryMonitoringMaterials
            // chooses the material from it.
            safeMonitoringEnabled = safeMonitoringService.GetMonitoringState(controllerId);

            // Initialization happens before the listeners are attached, so the initial SetPosition
            // does not reach Geometry_SphereTransformationChanged and is not written back to the
            // service.
            InitSphereGeometry();
            AddListeners();
        }


        public void Dispose()
        {
            RemoveListeners();
            // Listeners are removed first, so the invalidation handler, which deletes the sphere
            // from the service, is no longer attached when the component is deleted.
            toolSphereComponent?.DeleteSimComponent();
        }

        public void Handle(ToolSphereListHighlightMessage message)
        {
            // The highlight message identifies the sphere by SpherePoolNumber, which is compared
            // against SphereId.
            if (!message.ControllerId.Equals(controllerId) || message.SpherePoolNumber != SphereId)
                return;

            var visualObject = toolSphereComponent.VisualObject;
            // This skips geometry whose visual object is missing or no longer valid.
            if (visualObject == null || !visualObject.IsValid)
            {
                return;
            }

            toolSphereComponent.IsHighlighted = message.IsHighlighted;
        }

        public void Handle(ToolSphereListSelectionMessage message)
        {
            if (!message.ControllerId.Equals(controllerId) || message.SphereId != SphereId)
                return;

            var visualObject = toolSphereComponent.VisualObject;
            if (visualObject == null || !visualObject.IsValid)
            {
                return;
            }

            selectionManager.SetSelection(toolSphereComponent.VisualObject);
        }

        public uint SphereId { get; }

        public void SetHighlighting(bool isHighlighted)
        {
            toolSphereComponent.IsHighlighted = isHighlighted;
        }

        public void SetIsVisible(bool isVisible)
        {
            toolSphereComponent.IsVisible = isVisible;
        }

        internal IMaterial GetMaterial()
        {
            return toolSphereComponent.GetMaterial();
        }

        internal void SetMaterial(IMaterial sphereMaterial)
        {
            toolSphereComponent.SetMaterial(sphereMaterial);
        }

        internal void UpdateSphereGeometryName()
        {
            var visualObject = toolSphereComponent.VisualObject;
            if (visualObject == null || !visualObject.IsValid)
            {
                return;
            }

            // The displayed SphereNumber comes from the DTO and is separate from SphereId, the key
            // used for lookups.
            var sphereNumber = appService.GetSphereDto(SphereId, controllerId).SphereNumber;
            toolSphereComponent.SphereNumber = sphereNumber;
        }

        private void AddListeners()
        {
            eventAggregator.Subscribe(this);
            safeMonitoringService.MonitoringChanged += SafeMonitoringChanged;
            appService.SphereMonitoringChanged += Model_MonitoringChanged;
            appService.SphereCenterPositionChanged += Model_CenterPositionChanged;
            appService.SphereRadiusChanged += Model_RadiusChanged;
            toolSphereComponent.VisualObject.TransformationChanged += Geometry_SphereTransformationChanged;
            toolSphereComponent.VisualObject.ObjectInvalidated += Geometry_SphereDeleted;

            robotExchangeHandler.RobotExchanged += RobotExchangeHandler_RobotExchanged;
        }

        private void Geometry_SphereDeleted(object sender, EventArgs e)
        {
            // Removing the geometry from the scene deletes the matching sphere from the service
            // model.
            appService.DeleteSphere(SphereId, toolNumber, controllerId);
        }

        private void Geometry_SphereTransformationChanged(object sender, EventArgs e)
        {
            var pos = toolSphereComponent.GetPosition();
            double roundedX, roundedY, roundedZ;
            // This uses Math.Round's default midpoint handling. For example, a position of
            // (100.04, 50.0, 20.16) becomes (100.0, 50.0, 20.2).
            roundedX = Math.Round(pos.X, 1);
            roundedY = Math.Round(pos.Y, 1);
            roundedZ = Math.Round(pos.Z, 1);

            // If the stored center already equals the rounded values, nothing is written, so
            // re-setting the geometry from a model event does not cause another write.
            if (TransformationExceedsThreshold(roundedX, roundedY, roundedZ))
            {
                // use rounded values
                appService.SetSpherePosition(roundedX, roundedY, roundedZ, SphereId, toolNumber, controllerId);
            }
        }

        private void InitSphereGeometry()
        {
            var sphere = appService.GetSphereDto(SphereId, controllerId);

            UpdateGeometryPosition(sphere);
            UpdateGeometryRadius(sphere.Radius.Value);
            UpdateGeometryMonitoringMaterials(sphere);
            UpdateSphereGeometryName();
        }

        private void Model_CenterPositionChanged(object sender, SphereEventArgs e)
        {
            var sphere = sender as ISafetyToolSphereDtoWithValueObjects;

            // All three ids must match, and the sender must be the DTO, because its values are
            // applied directly.
            if (sphere != null && e.ControllerId.Equals(controllerId))
                if (e.ToolNumber.Equals(toolNumber))
                    if (e.SphereId.Equals(SphereId))
                        UpdateGeometryPosition(sphere);
        }

        private void Model_MonitoringChanged(object sender, SphereEventArgs e)
        {
            var sphere = sender as ISafetyToolSphereDtoWithValueObjects;

            if (sphere != null && e.ControllerId.Equals(controllerId))
                if (e.ToolNumber.Equals(toolNumber))
                    if (e.SphereId.Equals(SphereId))
                        UpdateGeometryMonitoringMaterials(sphere);
        }

        private void Model_RadiusChanged(object sender, SphereEventArgs e)
        {
            var sphere = sender as ISafetyToolSphereDtoWithValueObjects;
            if (sphere != null && e.ControllerId.Equals(controllerId))
                if (e.ToolNumber.Equals(toolNumber))
                    if (e.SphereId.Equals(SphereId))
                        UpdateGeometryRadius(sphere.Radius.Value);
        }

        private void RemoveListeners()
        {
            eventAggregator.Unsubscribe(this);
            robotExchangeHandler.RobotExchanged -= RobotExchangeHandler_RobotExchanged;

            safeMonitoringService.MonitoringChanged -= SafeMonitoringChanged;
            appService.SphereMonitoringChanged -= Model_MonitoringChanged;
            appService.SphereCenterPositionChanged -= Model_CenterPositionChanged;
            appService.SphereRadiusChanged -= Model_RadiusChanged;

            // Without a visual object there are no geometry handlers to detach.
            if (toolSphereComponent?.VisualObject == null)
            {
                return;
            }

            toolSphereComponent.VisualObject.TransformationChanged -= Geometry_SphereTransformationChanged;
            toolSphereComponent.VisualObject.ObjectInvalidated -= Geometry_SphereDeleted;
        }

        private void RobotExchangeHandler_RobotExchanged(object sender, RobotExchangedEventArgs args)
        {
            if (!args.ControllerIds.Contains(controllerId))
            {
                return;
            }

            // This runs only when this sphere's controller is among the exchanged ones. The sphere
            // is reattached to the new robot's flange node.
            toolSphereComponent.AttachToFlangeNode();
        }

        private void SafeMonitoringChanged(object sender, SafeMonitoringEventArgs e)
        {
            if (!controllerId.Equals(e.ControllerId))
            {
                return;
            }

            // The event carries only the monitoring state, so the sphere's own flag is read again
            // from the service.
            safeMonitoringEnabled = e.NewMonitoringState;
            var sphere = appService.GetSphereDto(SphereId, controllerId);
            UpdateGeometryMonitoringMaterials(sphere);
        }

        private bool TransformationExceedsThreshold(double roundedX, double roundedY, double roundedZ)
        {
            var sphere = appService.GetSphereDto(SphereId, controllerId);

            // Values are compared exactly after rounding, so a difference on any single axis
            // counts as a change.
            return !roundedX.Equals(sphere.CenterX.Value) ||
                   !roundedY.Equals(sphere.CenterY.Value) ||
                   !roundedZ.Equals(sphere.CenterZ.Value);
        }

        private void UpdateGeometryMonitoringMaterials(ISafetyToolSphereDtoWithValueObjects sphere)
        {
            // When controller monitoring is off, the sphere gets the ignored material whatever its
            // own flag says. When it is on, the sphere's MonitoringEnabled flag picks the enabled
            // or disabled material.
            if (safeMonitoringEnabled)
            {
                SetMaterial(sphere.MonitoringEnabled
                    ? sphereMaterials.EnabledSphereMaterial
                    : sphereMaterials.DisabledSphereMaterial);
            }
            else
            {
                SetMaterial(sphereMaterials.IgnoredSphereMaterial);
            }
        }

        private void UpdateGeometryPosition(ISafetyToolSphereDtoWithValueObjects sphere)
        {
            toolSphereComponent.SetPosition(new Vector3(sphere.CenterX.Value, sphere.CenterY.Value, sphere.CenterZ.Value));
        }

        private void UpdateGeometryRadius(double radius)
        {
            toolSphereComponent.SetRadius(radius);
            // Rebuild follows SetRadius so the new radius appears in the geometry.
            toolSphereComponent.Rebuild();
        }

        private readonly IToolMonitoringSpheresAppServiceOptionProxy appService;
        private readonly string controllerId;
        private readonly IEventAggregator eventAggregator;
        private readonly ISafetyConfigRobotExchangeHandler robotExchangeHandler;
        private readonly ISafeMonitoringAppServiceOptionProxy safeMonitoringService;
        private readonly ISelectionManager selectionManager;
        private readonly ISphereFeatureMaterial sphereMaterials;
        /// <summary>
        /// Together with controllerId and SphereId, this identifies the sphere in every service
        /// call and event filter.
        /// </summary>
        private readonly uint toolNumber;
        private readonly ISafetyToolSphereComponent toolSphereComponent;
        /// <summary>
        /// This is the only mutable field. SafeMonitoringChanged updates it for this controller.
        /// </summary>
        private bool safeMonitoringEnabled;
    }
}
