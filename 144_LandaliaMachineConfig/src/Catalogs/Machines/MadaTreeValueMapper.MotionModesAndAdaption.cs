/*
 * Reads per-axis motion modes, spring adaption, emergency-stop gear torque, counterbalancing and
 * gear properties from the loaded machine data files. It also works out which transformation
 * numbers and axis identifiers make up the machine's external kinematic. Most readers first check
 * that the source file exists and then look up the entry for the context's axis number. They
 * report the outcome as a MappingResult: HandledCompletely with or without a value,
 * PartiallyHandled with a fresh properties object, or NotHandled. The external kinematic
 * transformation list starts at machineNumber and grows while the following $ET transformations
 * share axes with it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.Logging;
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.EkoData;
using Landalia.MachineConfig.Files.MotionModes;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;
using SpringAdaptionType = Landalia.MachineConfig.Files.EkoData.SpringAdaptionType;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper : ValueMapperBase
    {
        /// <summary>
        /// Returns null when the motion modes file is absent or when none of the path, dynamic or
        /// eco sections has an entry for this axis; otherwise each mode found is set and the
        /// missing ones stay null.
        /// </summary>
        private AxisMotionModes ReadAxisMotionModes(IProcessorContext context)
        {
            if (madaFiles.MotionModes.File.Exists)
            {
                var axisNumber = (ulong)context.GetAxisNumber();

                // A missing Device, mode section, Axes list or matching axis makes the chain yield
                // null before the conversion is applied.
                var axisModelPath = (madaFiles.MotionModes.Data.MotionModes.Device?.MotionModePath?.Axes?.FirstOrDefault(a => a.Number == axisNumber)).ToAxisMotionModePath();
                var axisModelDynamic = (madaFiles.MotionModes.Data.MotionModes.Device?.MotionModeDynamic?.Axes?.FirstOrDefault(a => a.Number == axisNumber)).ToAxisMotionModeDynamic();
                var axisModelEco = (madaFiles.MotionModes.Data.MotionModes.Device?.MotionModeEco?.Axes?.FirstOrDefault(a => a.Number == axisNumber)).ToAxisMotionModeEco();
                if (axisModelPath != null || axisModelDynamic != null || axisModelEco != null)
                {
                    return new AxisMotionModes()
                    {
                        Path = axisModelPath,
                        Dynamic = axisModelDynamic,
                        Eco = axisModelEco,
                    };
                }

            }

            return null;
        }

        private MappingResult ReadMotionModes()
        {
            if (madaFiles.MotionModes.File.Exists)
            {
                // A null Device still counts as handled completely, just with a null list as the
                // value.
                var motionModeList = madaFiles.MotionModes.Data.MotionModes.Device?.ToMotionModes();
                return MappingResult.HandledCompletely(motionModeList);
            }

            return MappingResult.HandledCompletely();
        }

        private IReadOnlyList<int> GetExternalKinematicTransformationNumbers()
        {
            // Machine number zero yields an empty list, so no transformation counts as external
            // kinematic.
            if (machineNumber == 0)
            {
                return new List<int>(0);
            }

            var numbers = new List<int>(2) { machineNumber };

            // Only the machine's own axis identifiers are used for the overlap test; axes of
            // transformations found later are not added to this set.
            var usedAxisIdentifiers = MachineDat.GetAxisIdentifiers(machineNumber).ToList();

            // Scans consecutive numbers while $ET{n}_AX exists, e.g. machine 1 tests $ET2_AX,
            // $ET3_AX and so on, and stops at the first one sharing no axis with machine 1, so a
            // later sharing transformation is not reached.
            for (int etNumber = machineNumber + 1; MachineDat.Contains($"$ET{etNumber}_AX"); etNumber++)
            {
                var etAxisIdentifiers = MachineDat.GetAxisIdentifiers(etNumber);

                // If at least one axis is used by another transformation, then belongs to the machine as external kinematik
                if (!etAxisIdentifiers.Any(i => usedAxisIdentifiers.Contains(i)))
                {
                    break;
                }

                numbers.Add(etNumber);
            }

            return numbers;
        }

        private IEnumerable<string> GetAxisIdentifiers()
        {
            if (!IsMultiTrafoExternalKinematic())
            {
                // For robots the tool axes (A7-A16) act like normal machine axes and are not configured to move physically
                // together with the robot. Hence we do not include them in the axisVariableNamesForEtAx variable.
                return MachineDat.GetAxisIdentifiers(machineNumber);
            }

            // Merges the axis identifiers of every collected transformation, drops duplicates and
            // sorts them; the transformation list is read through its Value.
            return externalKinematicTransformationNumbers.Value.SelectMany(trafoNumber => MachineDat.GetAxisIdentifiers(trafoNumber)).Distinct().OrderBy(i => i);
        }

        /// <summary>
        /// The context's axis index picks from the merged, sorted identifier list, so an index at
        /// or beyond its length throws.
        /// </summary>
        private string GetExternalAxisName(IProcessorContext context)
        {
            // At this moment we assume that the order of items in the External Kinematic Variables is equal to the order off all axis identifiers. This code has to be re-worked if we would meed more complicated External Kinematic configurations.

            return GetAxisIdentifiers().ToArray()[context.GetAxisIndex()];
        }

        private MappingResult CreateAdaption(IProcessorContext context)
        {
            // Without a RobcorDat file adaption is left unhandled; otherwise the EKO entry
            // decides.
            if (madaFiles.RobcorDat is null || !madaFiles.RobcorDat.File.Exists)
            {
                return MappingResult.NotHandled();
            }

            return CreateAdaptionFromRobcorDat(context);
        }

        private MappingResult CreateAdaptionFromRobcorDat(IProcessorContext context)
        {
            var eko = madaFiles.RobcorDat.Data.GetEko(context.GetAxisNumber());

            // An empty EkoSpringAdaptionProperties is returned only when an adaption exists;
            // otherwise the axis is handled completely with no value.
            if (eko?.Gear?.Spring?.Adaption != null)
            {
                return MappingResult.PartiallyHandled(new EkoSpringAdaptionProperties());
            }

            return MappingResult.HandledCompletely();
        }

        private MappingResult CreateAdaptionType(IProcessorContext context)
        {
            if (madaFiles.RobcorDat != null && madaFiles.RobcorDat.File.Exists)
            {
                var eko = madaFiles.RobcorDat.Data.GetEko(context.GetAxisNumber());
                // The adaption type is converted only when present; an EKO entry without it is
                // left unhandled.
                var adaptionType = eko?.Gear?.Spring?.Adaption?.Type;

                if (adaptionType != null)
                {
                    return MappingResult.HandledCompletely(adaptionType.ToSpringAdaptionType());
                }
            }

            return MappingResult.NotHandled();
        }

        private MappingResult GetEmergencyStopGearTorque(IProcessorContext context)
        {
            // Sources are tried in order: $EMSTOP_GEARTORQ in RobcorDat for this axis, then Mg_Em
            // from the axis data's dynamic limits, then the dynamic model check, and finally
            // handled with no value.
            if (madaFiles.RobcorDat != null && madaFiles.RobcorDat.File.Exists && madaFiles.RobcorDat.Data.Contains("$EMSTOP_GEARTORQ", context.GetAxisNumber()))
            {
                return MappingResult.HandledCompletely(madaFiles.RobcorDat.Data.GetValue<double>("$EMSTOP_GEARTORQ", context.GetAxisNumber()));
            }

            if (madaFiles.AxisData.File.Exists)
            {
                // The axis data element is looked up twice, once for the null check and once for
                // the value.
                if (GetAxisDataElement(context)?.Gear?.DynamicLimits != null)
                {
                    return MappingResult.HandledCompletely(GetAxisDataElement(context).Gear.DynamicLimits.Mg_Em);
                }
            }

            // Do not migrate arbitrary $EMSTOP_GEARTORQ for dynamic model, as validation fails, because trajectory based brake monitoring in OS7 requires individual values
            if (IsDynamicModelActive())
            {
                return MappingResult.NotHandled();
            }

            return MappingResult.HandledCompletely();
        }

        private CounterbalancingType? CreateCounterbalancingType(IProcessorContext arg)
        {
            // A missing RobcorDat file or missing dynamic data means no counterbalancing, which
            // differs from a present file lacking entry 82, which yields null.
            if (madaFiles.RobcorDat is null || !madaFiles.RobcorDat.File.Exists || !madaFiles.RobcorDat.Data.ContainsDynDat())
            {
                return CounterbalancingType.None;
            }

            var counterbalancingTypeValue = this.RobcorDat.GetDynDatValue(82);
            if (!counterbalancingTypeValue.HasValue)
            {
                return null;
            }

            // The numeric dynamic data value is cast straight to the enum without a range check.
            return (CounterbalancingType?)counterbalancingTypeValue;
        }

        private MappingResult CreateEkoGearPropertiesWhenAvailable(IProcessorContext context)
        {
            // Slave drives never receive gear properties, whatever the files contain.
            if (!context.IsSlaveDrive())
            {
                var axisNumber = context.GetAxisNumber();
                if (madaFiles.RobcorDat != null && madaFiles.RobcorDat.File.Exists)
                {
                    var eko = madaFiles.RobcorDat.Data.GetEko(axisNumber);

                    // If eko element exists, we create an ekoGear element here as well.
                    // The ekoGear element is only created if eko element exists, to prevent overwriting ekoGear with MappingResult DefaultValue.
                    if (eko?.Gear == null)
                    {
                        return MappingResult.NotHandled();
                    }

                    // The empty EkoGearProperties is returned as partially handled, leaving its
                    // contents to be mapped further.
                    return MappingResult.PartiallyHandled(new EkoGearProperties());
                }
            }

            return MappingResult.NotHandled();
        }

        private MappingResult CreateStiffnessLowLoad(IProcessorContext context)
        {
            if (madaFiles.RobcorDat != null && madaFiles.RobcorDat.File.Exists)
            {
                var eko = madaFiles.RobcorDat.Data.GetEko(context.GetAxisNumber());
                // Only the presence of the low-load stiffness is checked here; its value is not
                // read.
                var stiffness = eko?.Gear?.Spring?.Adaption?.StiffnessLowLoad;
                if (stiffness != null)
                {
                    return MappingResult.PartiallyHandled(new EkoStiffnessLowLoadProperties());
                }
            }

            return MappingResult.NotHandled();
        }

        /// <summary>
        /// Robots use the context axis number unchanged; other machines shift it past the six
        /// leading entries, e.g. axis 3 becomes 9.
        /// </summary>
        private int GetAxisNumber(IProcessorContext context)
        {
            // CustomGear adds six axes at the beginning of tha Gear axes, so skip those ones
            const int tcpAxisCount = 6;

            var axisNumber = context.GetAxisNumber();
            var adjustedAxisNumber = IsRobot() ? axisNumber : axisNumber + tcpAxisCount;
            return adjustedAxisNumber;
        }

        private SpringAdaptionType? GetEkoAdaptionType(IProcessorContext context)
        {
            // Yields null when there is no axis element or no gear, spring, adaption or type below
            // its drivetrain.
            return GetEkoAxisElement(context)?.Drivetrain.Gear?.Spring?.Adaption?.Type;
        }
    }
}
