/*
 * Gives scripts extension methods to read and write a robot's kinematic frames and its controller
 * parameters. Frame methods unwrap the script object to its kinematic machine, pick a geometric
 * state, frame or tool, and read or replace its Offset, converting with ToScriptingFrame and
 * ToFrame. Parameter methods go through GetParameters to fetch the typed controller parameter set,
 * then read or assign one property's Value; each parameter setter calls EnsureWritable first. Each
 * getter and setter pair locates the same element, so a value written is the one read back.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.ScriptingComponent.Extensions;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.Interfaces;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    public static class ScriptingMachinePropertiesExtension
    {
        #region public methods

        /// <summary>
        /// Reads the Offset of the machine's own first geometric state, not one of a kinematic
        /// node. First() throws InvalidOperationException on an empty list rather than
        /// ScriptException.
        /// </summary>
        public static ScriptingFrame GetBaseFrame([NotNull] this IScriptingMachine machine)
        {
            if (machine == null)
                throw new ArgumentNullException(nameof(machine));
            return machine.GetOriginalObject<IKinematicMachine>().GeometricStates.First().Offset.ToScriptingFrame();
        }

        /// <summary>
        /// The stored controller parameter is translated into the script enum by Converter.
        /// </summary>
        public static ScriptingControlParameter GetControlParameter(this IScriptingRobot machine)
        {
            return Converter.ToScriptingControlParameter(GetParameters<IKinematicMachineParametersKrc>(machine).ControlParameter.Value);
        }

        public static double GetCooldownTime(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).CooldownTime.Value;
        }

        /// <summary>
        /// Each null-conditional step sends a missing first node, or a null or empty state list, to
        /// the ScriptException below instead of a NullReferenceException.
        /// </summary>
        public static ScriptingFrame GetFrameBetweenFirstAxisAndBase(this IScriptingMachine machine)
        {
            var firstNode = machine.GetOriginalObject<IKinematicMachine>().KinematicNodes.FirstOrDefault();
            var geoFrame = firstNode?.GeometricStates?.FirstOrDefault();
            if (geoFrame == null)
                throw new ScriptException("Could not find geometric state of first axis");
            return geoFrame.Offset.ToScriptingFrame();
        }

        public static ScriptingFrame GetFrameBetweenFirstAxisAndSecondAxis(this IScriptingMachine machine)
        {
            // ElementAtOrDefault(1) takes the node at index 1, which is the second entry in the
            // list; fewer than two nodes gives null and the exception below.
            var secondNode = machine.GetOriginalObject<IKinematicMachine>().KinematicNodes.ElementAtOrDefault(1);
            var firstOffset = secondNode?.GeometricStates?.FirstOrDefault();
            if (firstOffset == null)
                throw new ScriptException("Could not find geometric state of second axis");
            return firstOffset.Offset.ToScriptingFrame();
        }

        /// <summary>
        /// GetDefaultEndnode picks the node and its first geometric frame supplies the offset. A
        /// null node or an absent frame ends in ScriptException.
        /// </summary>
        public static ScriptingFrame GetFrameBetweenFlangeAndEndNode(this IScriptingMachine machine)
        {
            var endNode = machine.GetOriginalObject<IKinematicMachine>().GetDefaultEndnode();
            var firstFrame = endNode?.GeometricFrames?.FirstOrDefault();
            if (firstFrame == null)
                throw new ScriptException("Could not find geometric frame of end node");
            return firstFrame.Offset.ToScriptingFrame();
        }

        /// <summary>
        /// Takes the first tool TCP of the default end node for which IsMeasurementPin is true,
        /// skipping any tools listed before it.
        /// </summary>
        public static ScriptingFrame GetFrameBetweenMeasurementPointAndFlange(this IScriptingMachine machine)
        {
            var endNode = machine.GetOriginalObject<IKinematicMachine>().GetDefaultEndnode();
            var measurementPin = endNode?.ToolsTcp?.FirstOrDefault(t => t.IsMeasurementPin());
            if (measurementPin == null)
                throw new ScriptException("Could not find measurement pint of end node");
            return measurementPin.Offset.ToScriptingFrame();
        }

        public static bool GetRampStopApproved(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).RampStopApproved.Value;
        }

        /// <summary>
        /// Reads the customer approval flag, which comes from the same parameter set as
        /// GetRampStopApproved. Unlike that getter, it accepts any IScriptingMachine.
        /// </summary>
        public static bool GetRampStopApprovedByCustomer(this IScriptingMachine machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).RampStopCustomerApproved.Value;
        }

        /// <summary>
        /// The null check is explicit here. The nullable result comes straight from the machine's
        /// GetSupplyVoltage extension and is returned as is.
        /// </summary>
        public static int? GetSupplyVoltage([NotNull] this IScriptingRobot machine)
        {
            if (machine == null)
                throw new ArgumentNullException(nameof(machine));
            return machine.GetOriginalObject<IKinematicMachine>().GetSupplyVoltage();
        }

        public static string GetTrafoName(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).TrafoName.Value;
        }

        public static bool GetTransformationEnabled(this IScriptingMachine machine)
        {
            // The value returned is the negation of TrafoDisabled.
            return !GetParameters<IKinematicMachineParametersKrc>(machine).TrafoDisabled.Value;
        }

        public static int GetWarmupCurrLimit(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).WarmupCurrLimit.Value;
        }

        /// <summary>
        /// The enabled state is the WarmupRedVel property, returned without conversion.
        /// </summary>
        public static bool GetWarmupEnabled(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).WarmupRedVel.Value;
        }

        public static int GetWarmupMinFac(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).WarmupMinFac.Value;
        }

        public static double GetWarmupSlewRate(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).WarmupSlewRate.Value;
        }

        public static double GetWarmupTime(this IScriptingRobot machine)
        {
            return GetParameters<IKinematicMachineParametersKrc>(machine).WarmupTime.Value;
        }

        /// <summary>
        /// Writes the element GetBaseFrame reads. With an empty state list, First() throws before
        /// anything is assigned.
        /// </summary>
        public static void SetBaseFrame([NotNull] this IScriptingRobot machine, ScriptingFrame scriptingFrame)
        {
            if (machine == null)
                throw new ArgumentNullException(nameof(machine));
            machine.GetOriginalObject<IKinematicMachine>().GeometricStates.First().Offset = scriptingFrame.ToFrame();
        }

        /// <summary>
        /// Shape shared by the parameter setters: fetch the property, call EnsureWritable, then
        /// assign. A read-only property therefore throws and keeps its old value.
        /// </summary>
        public static void SetCooldownTime(this IScriptingRobot machine, double value)
        {
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).CooldownTime;
            EnsureWritable(property);
            property.Value = value;
        }

        /// <summary>
        /// Mirrors GetFrameBetweenFirstAxisAndBase in how the target is found. The frame is
        /// converted with ToFrame only after the target exists.
        /// </summary>
        public static void SetFrameBetweenFirstAxisAndBase(this IScriptingMachine machine, ScriptingFrame frame)
        {
            var firstNode = machine.GetOriginalObject<IKinematicMachine>().KinematicNodes.FirstOrDefault();
            var geoFrame = firstNode?.GeometricStates?.FirstOrDefault();
            if (geoFrame == null)
                throw new ScriptException("Could not find geometric state of first axis");
            geoFrame.Offset = frame.ToFrame();
        }

        public static void SetFrameBetweenFirstAxisAndSecondAxis(this IScriptingMachine machine, ScriptingFrame frame)
        {
            // Reads the node at index 1, matching GetFrameBetweenFirstAxisAndSecondAxis, so a get
            // and a set reach the same state.
            var secondNode = machine.GetOriginalObject<IKinematicMachine>().KinematicNodes.ElementAtOrDefault(1);
            var firstOffset = secondNode?.GeometricStates?.FirstOrDefault();
            if (firstOffset == null)
                throw new ScriptException("Could not find geometric state of second axis");
            firstOffset.Offset = frame.ToFrame();
        }

        /// <summary>
        /// The target is the first geometric frame of the default end node, the same element
        /// GetFrameBetweenFlangeAndEndNode returns.
        /// </summary>
        public static void SetFrameBetweenFlangeAndEndNode(this IScriptingMachine machine, ScriptingFrame frame)
        {
            var endNode = machine.GetOriginalObject<IKinematicMachine>().GetDefaultEndnode();
            var firstFrame = endNode?.GeometricFrames?.FirstOrDefault();
            if (firstFrame == null)
                throw new ScriptException("Could not find geometric frame of end node");
            firstFrame.Offset = frame.ToFrame();
        }

        /// <summary>
        /// Only the first measurement pin's offset is replaced. When no pin exists, nothing changes
        /// and ScriptException is thrown.
        /// </summary>
        public static void SetFrameBetweenMeasurementPointAndFlange(this IScriptingMachine machine, ScriptingFrame frame)
        {
            var endNode = machine.GetOriginalObject<IKinematicMachine>().GetDefaultEndnode();
            var measurementPin = endNode?.ToolsTcp?.FirstOrDefault(t => t.IsMeasurementPin());
            if (measurementPin == null)
                throw new ScriptException("Could not find measurement pint of end node");
            measurementPin.Offset = frame.ToFrame();
        }

        public static void SetRampStopApprovedByCustomer(this IScriptingMachine machine, bool value)
        {
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).RampStopCustomerApproved;
            EnsureWritable(property);
            property.Value = value;
        }

        public static void SetTransformationEnabled(this IScriptingMachine machine, bool value)
        {
            // Writes the negated value into TrafoDisabled, mirroring the getter.
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).TrafoDisabled;
            EnsureWritable(property);
            property.Value = !value;
        }

        public static void SetWarmupCurrLimit(this IScriptingRobot machine, int value)
        {
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).WarmupCurrLimit;
            EnsureWritable(property);
            property.Value = value;
        }

        /// <summary>
        /// Writes WarmupRedVel, the same property GetWarmupEnabled reads, so the value round-trips.
        /// </summary>
        public static void SetWarmupEnabled(this IScriptingRobot machine, bool value)
        {
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).WarmupRedVel;
            EnsureWritable(property);
            property.Value = value;
        }

        public static void SetWarmupMinFac(this IScriptingRobot machine, int value)
        {
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).WarmupMinFac;
            EnsureWritable(property);
            property.Value = value;
        }

        public static void SetWarmupSlewRate(this IScriptingRobot machine, double value)
        {
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).WarmupSlewRate;
            EnsureWritable(property);
            property.Value = value;
        }

        public static void SetWarmupTime(this IScriptingRobot machine, double value)
        {
            var property = GetParameters<IKinematicMachineParametersKrc>(machine).WarmupTime;
            EnsureWritable(property);
            property.Value = value;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Guard used by every parameter setter in this class: a property whose IsWriteable is
        /// false raises ScriptException naming it, before any value is written.
        /// </summary>
        private static void EnsureWritable<T>(IProperty<T> property)
        {
            if (!property.IsWriteable)
                throw new ScriptException("Property " + property.Name + " is not writable.");
        }

        /// <summary>
        /// Resolves the parameter set anew on each call. It unwraps to the kinematic machine,
        /// resolves IMadaServicesFactory from the script's container and gets the services for the
        /// machine's controller. It then asks that factory for T in the services' environment
        /// context. For example, GetCooldownTime passes IKinematicMachineParametersKrc and reads
        /// CooldownTime.Value from the result.
        /// </summary>
        private static T GetParameters<T>(IScriptingMachine machine) where T : class, IParameters
        {
            var originalObject = machine.GetOriginalObject<IKinematicMachine>();
            var services = machine.GetContainer().Resolve<IMadaServicesFactory>().GetMadaServices(originalObject.Controller);
            return services.ParametersFactory.GetParameters<T>(originalObject, services.EnvironmentContext);
        }

        #endregion
    }
}
