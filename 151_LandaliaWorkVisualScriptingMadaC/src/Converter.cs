/*
 * Converts values between the configuration library's enums and fraction type and their
 * scripting-layer counterparts. Axis type, drive simulation mode and fractions convert both ways,
 * while control parameter and home position convert only toward the scripting side. Each enum
 * mapping names every case it handles and throws ArgumentOutOfRangeException for anything else, so
 * a member added to either enum fails at run time until a case is added here.
 */
using System;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Parameters;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Internal extension methods used by the public scripting extensions, such as the machine axis
    /// property getters and setters.
    /// </summary>
    internal static class Converter
    {
        /// <summary>
        /// There is no reverse mapping, so scripts can read the control parameter but this class
        /// offers no way to convert it back.
        /// </summary>
        public static ScriptingControlParameter ToScriptingControlParameter(this ControlParameterEnumKrc controlParameter)
        {
            switch (controlParameter)
            {
                case ControlParameterEnumKrc.Standard:      return ScriptingControlParameter.Standard;
                case ControlParameterEnumKrc.Model:         return ScriptingControlParameter.Model;
                // Also reached by an integer cast to the enum that matches no named member.
                default:                                    throw new ArgumentOutOfRangeException("controlParameter", controlParameter, null);
            }
        }

        public static ScriptingHomePosition ToScriptingHomePosition(
            [JetBrains.Annotations.NotNull]this global::BelneVel.MadaConfiguration.Interfaces.IAxisHomePosition position)
        {
            // An extension method can be called on a null reference, so this gives a clear
            // argument error instead of a NullReferenceException on the next line.
            if (position == null) throw new ArgumentNullException("position");

            // Passes the two current values rather than the property objects.
            return new ScriptingHomePosition(position.Position.Value, position.Tolerance.Value);
        }

        public static ScriptingAxisType ToScriptingAxisType(this AxisTypeEnum axisType)
        {
            switch (axisType)
            {
                case AxisTypeEnum.Linear:       return ScriptingAxisType.Linear;
                case AxisTypeEnum.Rotatory:     return ScriptingAxisType.Rotatory;
                case AxisTypeEnum.Endless:      return ScriptingAxisType.Endless;
                default:                        throw new ArgumentOutOfRangeException("axisType", axisType, null);
            }
        }

        /// <summary>
        /// Inverse of ToScriptingAxisType, so a round trip returns the same member for each of the
        /// three named values.
        /// </summary>
        public static AxisTypeEnum ToAxisTypeEnum(this ScriptingAxisType axisType)
        {
            switch (axisType)
            {
                case ScriptingAxisType.Linear:      return AxisTypeEnum.Linear;
                case ScriptingAxisType.Rotatory:    return AxisTypeEnum.Rotatory;
                case ScriptingAxisType.Endless:     return AxisTypeEnum.Endless;
                default:                            throw new ArgumentOutOfRangeException("axisType", axisType, null);
            }
        }

        public static ScriptingDriveSimulationMode ToScriptingDriveSimulationMode(this DriveSimulationMode simulationMode)
        {
            switch (simulationMode)
            {
                case DriveSimulationMode.On:    return ScriptingDriveSimulationMode.On;
                case DriveSimulationMode.Off:   return ScriptingDriveSimulationMode.Off;
                default:                        throw new ArgumentOutOfRangeException("simulationMode", simulationMode, null);
            }
        }

        /// <summary>
        /// Inverse of ToScriptingDriveSimulationMode.
        /// </summary>
        public static DriveSimulationMode ToDriveSimulationMode(this ScriptingDriveSimulationMode simulationMode)
        {
            switch (simulationMode)
            {
                case ScriptingDriveSimulationMode.On:   return DriveSimulationMode.On;
                case ScriptingDriveSimulationMode.Off:  return DriveSimulationMode.Off;
                default:                                throw new ArgumentOutOfRangeException("simulationMode", simulationMode, null);
            }
        }

        public static ScriptingFraction ToScriptingFraction(this Fra fraction)
        {
            // Copies D and N field by field, with no reduction or zero check, so a D of 0 passes
            // through unchanged.
            return new ScriptingFraction { D = fraction.D, N = fraction.N };
        }

        public static Fra ToFra(this ScriptingFraction fraction)
        {
            // Mirror of ToScriptingFraction, so a round trip keeps both fields.
            return new Fra { D = fraction.D, N = fraction.N };
        }
    }
}
