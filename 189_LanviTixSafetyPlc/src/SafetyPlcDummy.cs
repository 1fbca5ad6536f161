/*
 * Builds or wraps a placeholder safety PLC component attached under a robot controller's
 * component. CreateDummyComponent creates the component, adds a labelled plane, sets hidden marker
 * properties, attaches and rebuilds it, then seeds its Python script from a template filled with
 * the robot name; WrapComponent only wraps an existing component. Signals are resolved lazily from
 * the robot behind the parent controller: sixteen space signals and one tool signal, taken from
 * per-robot caches.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetySignalsCore;
using TelveVo.Create3D;

namespace LanviTix.SafetyPlc
{
    /// <summary>
    /// Implementation of <see cref="SafetyPlc"/>.<br />
    /// Represents a client device for a safe ethernet connection.
    /// </summary>
    public sealed class SafetyPlcDummy : SafetyPlc
    {
        /// <summary>
        /// Marker that IsSafetyPlcDummy in ComponentExtensions checks in addition to the general
        /// safety PLC marker.
        /// </summary>
        internal const string IsSafetyPlcDummyComponentPropertyName = "IsDummySafetyPlc";
        private const string ComponentName = "Safety PLC";
        /// <summary>
        /// The {0} placeholder receives the robot name through string.Format in
        /// CreateDummyComponent.
        /// </summary>
        private const string ScriptTemplate = @"## this script is ment as a template to help you create
## your own script setting the correct safety inputs

from vcScript import *

## get .Net commands
# cmd = getApplication().findCommand(""netCommand"")

## use the robot name you want to set the signals for
# robotName = ""{0}""

def OnSignal( signal ):
  pass

def OnRun():
  ## set the input values when simulation is started
  ## set the active tool number 2:
  # cmd.execute(""SetRcsSafetyToolNumber"", 2, robotName)
  ## set the input for space 12 to True
  # cmd.execute(""SetRcsSafetySpaceInput"", 12, True, robotName)
  pass
  ";

        /// <summary>
        /// Filled on the first read of SafetySpaceSignals; an empty list from a missing robot is
        /// non-null and so stays cached.
        /// </summary>
        private IEnumerable<ISafetySignal> safetySpaceSignals;
        /// <summary>
        /// Filled on the first read of SafetyToolSignal; a null result is not cached, so a later
        /// read runs the lookup again.
        /// </summary>
        private ISafetySignal safetyToolSignal;

        /// <summary>
        /// Constructor for new components: ensures the script behavior exists, then overwrites its
        /// text.
        /// </summary>
        private SafetyPlcDummy(ISimComponent simComponent, string script)
            : base(simComponent)
        {
            // Script finds the behavior by ScriptName, so after CreateBehavior the next line
            // reaches the new one.
            if (this.Script == null)
            {
                simComponent.RootNode.CreateBehavior<IPythonScript>(ScriptName);
            }

            this.Script.Script = script;
        }

        /// <summary>
        /// Wrapping leaves any existing script untouched.
        /// </summary>
        private SafetyPlcDummy(ISimComponent simComponent)
            : base(simComponent)
        {
        }

        /// <inheritdoc/>
        public override IEnumerable<ISafetySignal> SafetySpaceSignals => this.safetySpaceSignals ?? (this.safetySpaceSignals = this.GetSpaceSignals());

        /// <inheritdoc/>
        public override ISafetySignal SafetyToolSignal => this.safetyToolSignal ?? (this.safetyToolSignal = this.GetToolSignal());

        public static ISafetyPlc CreateDummyComponent(ISimComponent controllerComponent, IApplication app, string robotName)
        {
            var safetyPlcComponent = app.CreateComponent(ComponentName);
            var planeBase = CreatePlaneFeature(safetyPlcComponent);
            CreateTextFeature(planeBase);
            // Properties are set before the base constructor runs, which then finds the
            // IsSafetyPlc marker and keeps it.
            SetComponentProperties(safetyPlcComponent);

            // Attaching under the controller's root node is what GetRobotFromDummyPclComponent
            // relies on to reach the controller through the parent node.
            safetyPlcComponent.RootNode.AttachTo(controllerComponent.RootNode);
            // Rebuilt once all features and properties are in place.
            safetyPlcComponent.Rebuild();
            return new SafetyPlcDummy(safetyPlcComponent, string.Format(ScriptTemplate, robotName));
        }

        public static ISafetyPlc WrapComponent(ISimComponent simComponent)
        {
            return new SafetyPlcDummy(simComponent);
        }

        private static IPlaneFeature CreatePlaneFeature(ISimComponent simComponent)
        {
            var planeBase = simComponent.RootNode.RootFeature.CreateFeature<IPlaneFeature>();
            var planeTransform = planeBase.TransformationInReference;
            // The plane gets a fixed position and rotation; the transform is read, changed and
            // assigned back to take effect.
            planeTransform.SetP(new Vector3(400, 1000, 800));
            planeTransform.SetWPR(new Vector3(90, 0, 0));
            planeBase.TransformationInReference = planeTransform;

            // Size is passed as a string through the generic property setter.
            planeBase.SetPropertyValues(new List<System.Tuple<string, object>> { new System.Tuple<string, object>("Size", "800") });
            return planeBase;
        }

        private static void CreateTextFeature(IFeature plane)
        {
            var safetyPlcTextFeature = plane.CreateFeature<ITextFeature>();
            safetyPlcTextFeature.Name = ComponentName;
            // The label text comes from the expression Name rather than from fixed text.
            safetyPlcTextFeature.TextExpression = "Name";
            safetyPlcTextFeature.Size = 300.0;

            var transform = safetyPlcTextFeature.TransformationInReference;
            transform.SetP(new Vector3(-600, -10, 300));
            safetyPlcTextFeature.TransformationInReference = transform;
        }

        private static IRobot GetRobotFromDummyPclComponent(ISimComponent simComponent)
        {
            // The parent node's component is the controller component the dummy was attached to.
            var robotSimComponent = simComponent.RootNode.Parent.Component;
            var resolver = IoC.Get<AtomsUtils.IAtomsResolver>();
            // Only the controller's first active device is used; a missing controller or no active
            // devices gives null.
            var connectionDomainObject = resolver.GetDomainObject<BelneVel.Atoms.Device.IDeviceController>(robotSimComponent)?.ActiveDevices?.FirstOrDefault();
            return connectionDomainObject == null ? null : resolver.GetSimComponent(connectionDomainObject).GetRobot();
        }

        private static void SetComponentProperties(IPropertyContainer simComponent)
        {
            CreateInvisibleProperty(IsSafetyPlcComponentPropertyName, typeof(bool), simComponent).Value = true;
            CreateInvisibleProperty(IsSafetyPlcDummyComponentPropertyName, typeof(bool), simComponent).Value = true;
            // Alongside the two markers, ExcludeRobotReleasingTo and ExcludeRobotGrasping are set
            // true as hidden read-only properties.
            CreateInvisibleProperty("ExcludeRobotReleasingTo", typeof(bool), simComponent).Value = true;
            CreateInvisibleProperty("ExcludeRobotGrasping", typeof(bool), simComponent).Value = true;
        }

        private IEnumerable<ISafetySignal> GetSpaceSignals()
        {
            var signals = new List<ISafetySignal>();
            var robot = GetRobotFromDummyPclComponent(this.SimComponent);
            if (robot == null)
            {
                return signals;
            }

            // Space numbers run 1 to 16 inclusive, giving sixteen signals from the robot's cache.
            for (var i = 1; i <= 16; i++)
            {
                signals.Add(SpaceSignalCache.For(robot).TakeSignal(i));
            }

            return signals;
        }

        private ISafetySignal GetToolSignal()
        {
            var robot = GetRobotFromDummyPclComponent(this.SimComponent);
            // Null when no robot can be found.
            return robot == null ? null : ToolSignalCache.For(robot).TakeSignal();
        }
    }
}
