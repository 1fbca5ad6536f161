/*
 * Represents one of axes 1 to 24 for scripts. It records whether a safety drive uses the axis and
 * that drive's number. It also holds the axis's brake time, T1 maximum velocities and reference
 * positions as parameter objects. All of them are created in the constructor from the same value
 * provider and axis number and are never replaced.
 */
using System;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ParameterService.ParameterValue;

namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features.AxesInfo
{
    public class ScriptingAxis
    {
        public ScriptingAxis(IParameterValueService paramValueProvider, ISafetyDrive drive, uint axisNumber)
        {
            // Checked first, so a null provider fails before any parameter object is built.
            if (paramValueProvider == null)
            {
                throw new ArgumentNullException("paramValueProvider");
            }
            // Axis numbers are 1-based, so 0 or 25 is rejected before any property is assigned.
            if (axisNumber < 1 || axisNumber > 24)
            {
                throw new ArgumentOutOfRangeException(string.Format("The number {0} for an axis is not a valid number.", axisNumber));
            }

            AxisNumber = axisNumber;
            // A null drive is allowed: it marks the axis unused and gives it drive number 0.
            IsUsed = drive != null;
            UsedDriveNumber = drive == null ? 0 : drive.UsedDriveNumber;
            BrakeTime = new AxisBrakeTime(paramValueProvider, axisNumber);
            MaxVelT1Lin = new AxisMaxVelocityT1Lin(paramValueProvider, axisNumber);
            MaxVelT1Rot = new AxisMaxVelocityT1Rot(paramValueProvider, axisNumber);
            RefPosLin = new AxisRefPosLin(paramValueProvider, axisNumber);
            RefPosRot = new AxisRefPosRot(paramValueProvider, axisNumber);
        }

        public uint AxisNumber { get; }

        public AxisBrakeTime BrakeTime { get; }

        /// <summary>
        /// <c>true</c>, if an axis is used by any safety drive. <c>false</c> otherwise. 
        /// </summary>
        public bool IsUsed { get; }

        public AxisMaxVelocityT1Lin MaxVelT1Lin { get; }

        public AxisMaxVelocityT1Rot MaxVelT1Rot { get; }

        public AxisRefPosLin RefPosLin { get; }

        public AxisRefPosRot RefPosRot { get; }

        /// <summary>
        /// If <see cref="IsUsed"/> is <c>false</c> equal zero.<br/>
        /// Otherwise equals to <see cref="ISafetyDrive.UsedDriveNumber"/>.
        /// </summary>
        public uint UsedDriveNumber { get; }
    }
}
