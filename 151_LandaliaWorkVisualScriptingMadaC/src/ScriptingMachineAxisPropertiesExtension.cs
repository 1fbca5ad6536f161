using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.WorkVisual.Scripting.Extensions;
using Landalia.WorkVisual.Scripting.MadaConfiguration;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.Interfaces;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration
{
    /// <summary>
    /// Extends <see cref="IScriptingMachineAxis"/> with additional machine axis scripting for access / setting to Krc mada properties.
    /// </summary>
    public static class ScriptingMachineAxisPropertiesExtension
    {
        /// <summary>
        /// Gets or sets the distance in mm of the starting point of the approximation path <para />
        /// (violet path) from the starting point of the block.
        /// Maximum value depends on machine type.
        /// </summary>
        public static double GetApoDistancePtp(this IScriptingMachineAxis axis)
        {
            // Every getter resolves a fresh parameter set, so a value read here is a snapshot and
            // not a live link to the axis.
            return axis.GetParameters<IKinematicNodeParametersKrc>().ApoDistancePtp.Value;
        }

        /// <summary>
        /// Gets or sets the jerk factor.
        /// </summary>
        public static double GetAxisJerk(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().AxisJerk.Value;
        }

        /// <summary>
        /// Gets or sets the axis type of the endnode.
        /// </summary>
        public static ScriptingAxisType GetAxisType(this IScriptingMachineAxis axis)
        {
            // Reading works on any node, but SetAxisType only allows writing on the default end
            // node.
            return axis.GetParameters<IKinematicNodeParametersKrc>().AxisType.Value.ToScriptingAxisType();
        }

        /// <summary>
        /// Gets or sets a value indicating whether before a backward motion the brake test should be activated or not.
        /// </summary>
        public static bool GetBrakeTestActivated(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().BrakeTestActivated.Value;
        }

        /// <summary>
        /// Gets or sets the reduced Speed in the Brake Test.
        /// </summary>
        public static double GetBrakeTestAxisVel(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().BrakeTestAxisVel.Value;
        }

        /// <summary>
        /// Gets or sets the backward travel angle in degrees in the Brake Test
        /// </summary>
        public static double GetBrakeTestTravAngle(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().BrakeTestTravAngle.Value;
        }

        /// <summary>
        /// Gets the home positions of the axis.
        /// </summary>
        public static IEnumerable<ScriptingHomePosition> GetHomePositions(this IScriptingMachineAxis axis)
        {
            // Deferred through yield: parameters are resolved only when enumeration starts, and
            // each element is converted while it is read.
            foreach (var element in axis.GetParameters<IKinematicNodeParametersKrc>().HomePositions)
            {
                yield return element.ToScriptingHomePosition();
            }
        }

        /// <summary>
        /// Gets or sets the dead angle compen. factor.
        /// </summary>
        public static double GetMames(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().Mames.Value;
        }

        /// <summary>
        /// Gets or sets the Gear factor
        /// </summary>
        public static ScriptingFraction GetMotorAxisGearRatio(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().MotorAxisGearRatio.Value.ToScriptingFraction();
        }

        /// <summary>
        /// Gets or sets the Gear factor
        /// </summary>
        public static void GetMotorAxisGearRatio(this IScriptingMachineAxis axis, ScriptingFraction value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().MotorAxisGearRatio;
            // Each setter checks IsWriteable first so a read-only parameter raises a
            // ScriptException that names it.
            property.EnsureWritable();
            property.Value = value.ToFra();
        }

        /// <summary>
        /// Gets or sets a value indicating if the motion of the node should be asynchronous or not.
        /// </summary>
        public static bool GetMoveAsynchronously(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().MoveAsynchronously.Value;
        }

        /// <summary>
        /// Gets or sets the rated speed of the axis (rated axial velocity). <para />
        /// A motion during which this velocity is not aborted corresponds to 100% of physical axis speed.
        /// For forward motions this applies to the physical positive direction, for backward motions to the physical negative direction.
        /// </summary>
        public static double GetNominalVelocity(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().NominalVelocity.Value;
        }

        /// <summary>
        /// Gets or sets the positioning window.
        /// </summary>
        public static double GetPositioningWindow(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().PositioningWindow.Value;
        }

        /// <summary>
        /// Gets or sets the reduced acceleration.
        /// </summary>
        public static int GetRedAccAxc(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().RedAccAxc.Value;
        }

        /// <summary>
        /// Gets or sets the reduced acceleration.<para />
        /// Optional override factor for calculation of reduced acceleration.
        /// </summary>
        public static int GetReducedAccelerationOverride(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().ReducedAccelerationOverride.Value;
        }

        /// <summary>
        /// Gets or sets the reduced speed in precent
        /// </summary>
        public static int GetRedVelAxc(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().RedVelAxc.Value;
        }

        /// <summary>
        /// Gets software negative limit (in degrees). <para />
        /// Motion program execution only, i. e. with limitation by BASE/TOOL.
        /// </summary>
        public static double GetSoftBoundLower([NotNull]this IScriptingMachineAxis axis)
        {
            // These two read the base parameter set, not the Krc one; the other getters all use
            // the Krc set.
            if (axis == null) throw new ArgumentNullException("axis");
            
            return axis.GetParameters<IKinematicNodeParameters>().SoftwareBoundLower.Value;
        }

        /// <summary>
        /// Gets software positive limit (in degrees). <para />
        /// Motion program execution only, i. e. with limitation by BASE/TOOL.
        /// </summary>
        public static double GetSoftBoundUpper([NotNull]this IScriptingMachineAxis axis)
        {
            if (axis == null) throw new ArgumentNullException("axis");
            
            return axis.GetParameters<IKinematicNodeParameters>().SoftwareBoundUpper.Value;
        }

        /// <summary>
        /// Gets or sets the step distance of the axis.
        /// </summary>
        public static double GetStepDistance(this IScriptingMachineAxis axis)
        {
            return axis.GetParameters<IKinematicNodeParametersKrc>().StepDistance.Value;
        }

        /// <summary>
        /// Gets or sets the distance in mm of the starting point of the approximation path <para />
        /// (violet path) from the starting point of the block.
        /// Maximum value depends on machine type.
        /// </summary>
        public static void SetApoDistancePtp(this IScriptingMachineAxis axis, int value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().ApoDistancePtp;
            property.EnsureWritable();
            // Accepts only an int here, while the getter returns a double.
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the jerk factor.
        /// </summary>
        public static void SetAxisJerk(this IScriptingMachineAxis axis, double value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().AxisJerk;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the axis type of the endnode.
        /// </summary>
        public static void SetAxisType(this IScriptingMachineAxis axis, ScriptingAxisType axisType)
        {
            var node = axis.GetOriginalObject<IKinematicNode>();
            var endNode = node.KinematicMachine.GetDefaultEndnode();

            // Only the machine's default end node accepts an axis type; every other node throws
            // before anything is written.
            if (node != endNode)
            {
                throw new ScriptException("AxisType is only writable for end nodes.");
            }

            // Only the base interface is needed to reach AxisType, and unlike the other setters no
            // writability check runs before the assignment.
            IKinematicNodeParameters parameters = axis.GetParameters<IKinematicNodeParametersKrc>();
            parameters.AxisType.Value = axisType.ToAxisTypeEnum();
        }

        /// <summary>
        /// Gets or sets a value indicating whether before a backward motion the brake test should be activated or not.
        /// </summary>
        public static void SetBrakeTestActivated(this IScriptingMachineAxis axis, bool value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().BrakeTestActivated;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the reduced Speed in the Brake Test.
        /// </summary>
        public static void SetBrakeTestAxisVel(this IScriptingMachineAxis axis, double value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().BrakeTestAxisVel;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the backward travel angle in degrees in the Brake Test
        /// </summary>
        public static void SetBrakeTestTravAngle(this IScriptingMachineAxis axis, double value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().BrakeTestTravAngle;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Sets the home position at the specified index, adding a new one when none exists there.
        /// </summary>
        public static void SetHomePosition(
            this IScriptingMachineAxis axis, int positionIndex, double position, double tolerance)
        {
            var homePositions = axis.GetParameters<IKinematicNodeParametersKrc>().HomePositions;
            // Indices at or past the end, and negative ones, give null, so the new entry is
            // appended at the end; with 2 entries, index 5 creates entry 2, not 5.
            var homePosition = homePositions.ElementAtOrDefault(positionIndex);

            if (homePosition == null)
            {
                homePosition = homePositions.AddNew();
            }

            homePosition.Position.Value = position;
            homePosition.Tolerance.Value = tolerance;
        }

        /// <summary>
        /// Sets the home positions of the axis, adding new ones where needed.
        /// </summary>
        public static void SetHomePositions(
            this IScriptingMachineAxis axis, IEnumerable<ScriptingHomePosition> homePositions)
        {
            // Copied to a list so the input is enumerated once and Count is fixed during the loop.
            var homePositionsList = homePositions.ToList();

            var homePositionParameters = axis.GetParameters<IKinematicNodeParametersKrc>().HomePositions;

            // Overwrites entries in order and appends the rest; existing entries past the input
            // count are kept, so 2 values written over 3 entries leave the third as it was.
            for (var i = 0; i < homePositionsList.Count; i++)
            {
                var homePosition = homePositionParameters.ElementAtOrDefault(i);

                if (homePosition == null)
                {
                    homePosition = homePositionParameters.AddNew();
                }

                homePosition.Position.Value = homePositionsList[i].Position;
                homePosition.Tolerance.Value = homePositionsList[i].Tolerance;
            }
        }

        /// <summary>
        /// Gets or sets the dead angle compen. factor.
        /// </summary>
        public static void SetMames(this IScriptingMachineAxis axis, double value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().Mames;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets a value indicating if the motion of the node should be asynchronous or not.
        /// </summary>
        public static void SetMoveAsynchronously(this IScriptingMachineAxis axis, bool value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().MoveAsynchronously;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the rated speed of the axis (rated axial velocity). <para />
        /// A motion during which this velocity is not aborted corresponds to 100% of physical axis speed.
        /// For forward motions this applies to the physical positive direction, for backward motions to the physical negative direction.
        /// </summary>
        public static void SetNominalVelocity(this IScriptingMachineAxis axis, double value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().NominalVelocity;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the positioning window.
        /// </summary>
        public static void SetPositioningWindow(this IScriptingMachineAxis axis, double value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().PositioningWindow;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the reduced acceleration.
        /// </summary>
        public static void SetRedAccAxc(this IScriptingMachineAxis axis, int value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().RedAccAxc;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the reduced acceleration.<para />
        /// Optional override factor for calculation of reduced acceleration.
        /// </summary>
        public static void SetReducedAccelerationOverride(this IScriptingMachineAxis axis, int value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().ReducedAccelerationOverride;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the reduced speed in precent
        /// </summary>
        public static void SetRedVelAxc(this IScriptingMachineAxis axis, int value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().RedVelAxc;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Sets software negative limit (in degrees). <para />
        /// Motion program execution only, i. e. with limitation by BASE/TOOL.
        /// </summary>
        public static void SetSoftBoundLower([NotNull]this IScriptingMachineAxis axis, double value)
        {
            if (axis == null) throw new ArgumentNullException("axis");
            
            // The software limits are written without a writability check and without comparing
            // them with each other.
            var property = axis.GetParameters<IKinematicNodeParameters>().SoftwareBoundLower;
            property.Value = value;
        }

        /// <summary>
        /// Sets software positive limit (in degrees). <para />
        /// Motion program execution only, i. e. with limitation by BASE/TOOL.
        /// </summary>
        public static void SetSoftBoundUpper([NotNull]this IScriptingMachineAxis axis, double value)
        {
            if (axis == null) throw new ArgumentNullException("axis");
            
            var property = axis.GetParameters<IKinematicNodeParameters>().SoftwareBoundUpper;
            property.Value = value;
        }

        /// <summary>
        /// Gets or sets the step distance of the axis.
        /// </summary>
        public static void SetStepDistance(this IScriptingMachineAxis axis, double value)
        {
            var property = axis.GetParameters<IKinematicNodeParametersKrc>().StepDistance;
            property.EnsureWritable();
            property.Value = value;
        }

        /// <summary>
        /// Turns a read-only parameter into a ScriptException so the script gets a readable error.
        /// </summary>
        private static void EnsureWritable<T>(this IProperty<T> property)
        {
            if (!property.IsWriteable)
            {
                throw new ScriptException("Property " + property.Name + " is not writable.");    
            }
        }

        /// <summary>
        /// Resolves the parameters through the services of the controller that owns the node's
        /// machine, so axes on different controllers use their own services.
        /// </summary>
        private static T GetParameters<T>(this IScriptingMachineAxis axis)
            where T : class, IParameters
        {
            var node = axis.GetOriginalObject<IKinematicNode>();
            var container = axis.GetContainer();
            
            var madaServices = container.Resolve<IMadaServicesFactory>().GetMadaServices(node.KinematicMachine.Controller);
            return madaServices.ParametersFactory.GetParameters<T>(node, madaServices.EnvironmentContext);
        }
    }
}
