/*
 * Converts values of the machine-config model into the atom and KRC types the kinematic machine
 * uses, and reads text files from a files catalog. Most enum converters map member by member and
 * throw ArgumentOutOfRangeException for any value they do not list. A few of them fold several
 * source members into one target. The struct converters copy fields, turning null optional numbers
 * into 0.0 and null frames into Frame.Zero. ToAtomsTrafoDescription chains the frame and
 * axis-sequence converters, and SetValueIfHasValue writes a property only when there is a value.
 */
using JetBrains.Annotations;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Model;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.KinematicMachineServices;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Parameters;
using Protobuf = Google.Protobuf;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using DriveAxisTypeExecution = Landalia.MachineConfig.Model.DriveAxisTypeExecution;
using IndividualMames = Landalia.MachineConfig.Model.IndividualMames;
using A4Parallel = BelneVel.MadaConfiguration.KrcTypes.A4Parallel;
using AccCar = BelneVel.MadaConfiguration.KrcTypes.AccCar;
using BoxMode = BelneVel.MadaConfiguration.KrcTypes.BoxMode;
using DHart = BelneVel.MadaConfiguration.KrcTypes.DHart;
using Frame = BelneVel.Atoms.Kinematic.Frame;
using KinematicClass = BelneVel.MadaConfiguration.KrcTypes.KinematicClass;
using MainAxisModelType = BelneVel.AtomsServices.KinematicMachineServices.MainAxisModelType;
using MaxTool = BelneVel.MadaConfiguration.KrcTypes.MaxTool;
using DriveSimulationMode = BelneVel.Atoms.KinematicMachine.DriveSimulationMode;
using WristAxisModelType = BelneVel.AtomsServices.KinematicMachineServices.WristAxisModelType;
using LoadData = BelneVel.Atoms.PhysicalObject.LoadData;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers
{
    internal static class ProtoModelExtensions
    {
        /// <summary>
        /// Returns the file's text decoded with the given encoding, or null when the id is not in
        /// the catalog. Leading bytes that match the encoding's preamble are dropped, and a partial
        /// match is written back so no content is lost.
        /// </summary>
        [CanBeNull]
        internal static string GetCatalogFileContent(this IFilesCatalog catalog, string fileId, Encoding encoding)
        {
            if (!catalog.Exists(fileId))
            {
                return null;
            }

            using (var stream = catalog.Open(fileId))
            using (var stream2 = new MemoryStream())
            {
                // Compares the file's first bytes with the preamble one at a time; an encoding
                // with an empty preamble skips the loop and the whole file is copied unchanged.
                var byteOrderMark = encoding.GetPreamble();
                for (var i = 0; i < byteOrderMark.Length; ++i)
                {
                    int b = stream.ReadByte();
                    // On the first mismatch the bytes matched so far belong to the content. For
                    // the UTF-8 preamble EF BB BF, a file starting EF BB 41 writes EF and BB, then
                    // 41, then the rest of the file.
                    if (b != byteOrderMark[i])
                    {
                        for (var j = 0; j < i; ++j)
                        {
                            stream2.WriteByte(byteOrderMark[j]);
                        }

                        // The file ended inside the preamble, for example a one-byte file holding
                        // only EF; the matched prefix is decoded and returned, since nothing is
                        // left to copy.
                        if (b == -1)
                        {
                            return encoding.GetString(stream2.ToArray());
                        }

                        // The mismatching byte has already been read from the stream, so it has to
                        // be written here or the CopyTo below would never see it.
                        stream2.WriteByte((byte)b);
                        break;
                    }
                }

                // When every preamble byte matched, the loop finishes without writing anything,
                // which strips the mark; the remainder is copied in both cases.
                stream.CopyTo(stream2);
                return encoding.GetString(stream2.ToArray());
            }
        }

        /// <summary>
        /// For null it returns false without touching the property; otherwise it returns whatever
        /// SetValue reports.
        /// </summary>
        internal static bool SetValueIfHasValue<T>(
            this IProperty<T> property,
            IEnvironmentContext context,
            T? value)
            where T : struct
        {
            return value.HasValue && property.SetValue(context, value.GetValueOrDefault());
        }

        /// <summary>
        /// For strings, only null skips the write and returns false; an empty string is still
        /// written.
        /// </summary>
        internal static bool SetValueIfHasValue(this IProperty<string> property, IEnvironmentContext context, string value)
        {
            return value != null && property.SetValue(context, value);
        }

        /// <summary>
        /// Both SpecialKinematik and SpecialKinematic map to SpecialKinematic; any value not listed
        /// throws.
        /// </summary>
        internal static A4Parallel ToAtomsA4Parallel(this Landalia.MachineConfig.Model.A4Parallel a4Parallel)
        {
            switch (a4Parallel)
            {
                case Landalia.MachineConfig.Model.A4Parallel.NotParallel:
                    return A4Parallel.NotParallel;
                case Landalia.MachineConfig.Model.A4Parallel.Parallel:
                    return A4Parallel.Parallel;
                case Landalia.MachineConfig.Model.A4Parallel.SpecialKinematik:
                case Landalia.MachineConfig.Model.A4Parallel.SpecialKinematic:
                    return A4Parallel.SpecialKinematic;
                default:
                    throw new ArgumentOutOfRangeException(nameof(a4Parallel), a4Parallel, null);
            }
        }

        /// <summary>
        /// Plain field copy; the source's Abs lands in ABS.
        /// </summary>
        internal static AccCar ToAtomsAccCar(this Landalia.MachineConfig.Model.AccCar accCar)
        {
            return new AccCar
            {
                X = accCar.X,
                Y = accCar.Y,
                Z = accCar.Z,
                A = accCar.A,
                B = accCar.B,
                C = accCar.C,
                ABS = accCar.Abs,
            };
        }

        /// <summary>
        /// Five box modes map one to one onto the target enum; an unlisted value throws.
        /// </summary>
        internal static BoxMode ToAtomsAxesWorkspaceMode(this Landalia.MachineConfig.Model.BoxMode boxMode)
        {
            switch (boxMode)
            {
                case Landalia.MachineConfig.Model.BoxMode.Off:
                    return BoxMode.Off;
                case Landalia.MachineConfig.Model.BoxMode.Inside:
                    return BoxMode.Inside;
                case Landalia.MachineConfig.Model.BoxMode.Outside:
                    return BoxMode.Outside;
                case Landalia.MachineConfig.Model.BoxMode.InsideStop:
                    return BoxMode.InsideSop;
                case Landalia.MachineConfig.Model.BoxMode.OutsideStop:
                    return BoxMode.OutsideStop;
                default:
                    throw new ArgumentOutOfRangeException(nameof(boxMode), boxMode, null);
            }
        }

        /// <summary>
        /// Axis directions and calibration directions both convert to the same Direction type.
        /// </summary>
        internal static Direction ToAtomsAxisDirection(this AxisDirection axisDirection)
        {
            switch (axisDirection)
            {
                case AxisDirection.Negative:
                    return Direction.Negative;
                case AxisDirection.Positive:
                    return Direction.Positive;
                default:
                    throw new ArgumentOutOfRangeException(nameof(axisDirection), axisDirection, null);
            }
        }

        internal static AxisTypeEnum ToAtomsAxisType(this Landalia.MachineConfig.Model.AxisType axisType)
        {
            switch (axisType)
            {
                case Landalia.MachineConfig.Model.AxisType.Rotational:
                    return AxisTypeEnum.Rotational;
                case Landalia.MachineConfig.Model.AxisType.Translational:
                    return AxisTypeEnum.Translational;
                case Landalia.MachineConfig.Model.AxisType.InternalRotationalMotor:
                    return AxisTypeEnum.InternalRotationalMotor;
                default:
                    throw new ArgumentOutOfRangeException(nameof(axisType), axisType, null);
            }
        }

        internal static AxisTypeExecution ToAtomsAxisTypeExecution(this DriveAxisTypeExecution axisTypeExecution)
        {
            switch (axisTypeExecution)
            {
                case DriveAxisTypeExecution.Physical:
                    return AxisTypeExecution.Physical;
                case DriveAxisTypeExecution.Virtual:
                    return AxisTypeExecution.Virtual;
                case DriveAxisTypeExecution.Simulated:
                    return AxisTypeExecution.Simulated;
                default:
                    throw new ArgumentOutOfRangeException(nameof(axisTypeExecution), axisTypeExecution, null);
            }
        }

        internal static Direction ToAtomsCalibrationDirection(
            this CalibrationDirection calibrationDirection)
        {
            switch (calibrationDirection)
            {
                case CalibrationDirection.Positive:
                    return Direction.Positive;
                case CalibrationDirection.Negative:
                    return Direction.Negative;
                default:
                    throw new ArgumentOutOfRangeException(nameof(calibrationDirection), calibrationDirection, null);
            }
        }

        /// <summary>
        /// Unspecified is treated like Standard, so a source that leaves the parameter unset still
        /// yields STANDARD.
        /// </summary>
        internal static ControlParameterEnumKrc ToAtomsControlParameters(this Landalia.MachineConfig.Model.ControlParameter controlParameter)
        {
            switch (controlParameter)
            {
                case Landalia.MachineConfig.Model.ControlParameter.Unspecified:
                case Landalia.MachineConfig.Model.ControlParameter.Standard:
                    return ControlParameterEnumKrc.STANDARD;
                case Landalia.MachineConfig.Model.ControlParameter.Model:
                    return ControlParameterEnumKrc.MODEL;
                default:
                    throw new ArgumentOutOfRangeException(nameof(controlParameter), controlParameter, null);
            }
        }

        /// <summary>
        /// Missing values become 0.0, so a Cp with only CpValue 2.5 gives Cp 2.5, Ori1 0 and Ori2
        /// 0.
        /// </summary>
        internal static CP ToAtomsCp(this Cp prop)
        {
            return new CP
            {
                Cp = prop.CpValue ?? 0.0,
               Ori1 = prop.Ori1 ?? 0.0,
               Ori2 = prop.Ori2 ?? 0.0,
            };
        }

        /// <summary>
        /// A null A, D or Alpha becomes 0.0.
        /// </summary>
        internal static DHart ToAtomsDHart(this Landalia.MachineConfig.Model.DHart dHart)
        {
            return new DHart
            {
                A = dHart.A ?? 0.0,
                D = dHart.D ?? 0.0,
                Alpha = dHart.Alpha ?? 0.0,
            };
        }

        internal static SlaveType ToAtomsDriveSlaveType(this DriveSlaveType driveSlaveType)
        {
            switch (driveSlaveType)
            {
                case DriveSlaveType.Unspecific:
                    return SlaveType.Unspecific;
                case DriveSlaveType.AC:
                    return SlaveType.AC;
                case DriveSlaveType.EC:
                    return SlaveType.EC;
                case DriveSlaveType.ECConti:
                    return SlaveType.ECConti;
                default:
                    throw new ArgumentOutOfRangeException(nameof(driveSlaveType), driveSlaveType, null);
            }
        }

        /// <summary>
        /// Numerator goes to N and Denominator to D unchanged, with no reduction, so 4/2 stays 4/2.
        /// </summary>
        internal static Fra ToAtomsFraction(this Landalia.MachineConfig.Model.Fraction fraction)
        {
            return new Fra
            {
               D = fraction.Denominator,
               N = fraction.Numerator,
            };
        }

        /// <summary>
        /// A null frame becomes Frame.Zero instead of throwing, which lets callers pass optional
        /// frames without checking them.
        /// </summary>
        internal static Frame ToAtomsFrame(this Landalia.MachineConfig.Model.Frame value)=>
            value == null
                ? Frame.Zero
                : new Frame
                {
                    X = value.X,
                    Y = value.Y,
                    Z = value.Z,
                    A = value.A,
                    B = value.B,
                    C = value.C,
                };

        /// <summary>
        /// Same mapping for axis transformations; ToAtomsTrafoDescription calls it once per axis
        /// and for the flange and measurement pin.
        /// </summary>
        internal static Frame ToAtomsFrame(this Landalia.MachineConfig.Model.AxisTransformation value) =>
            value == null
                ? Frame.Zero
                : new Frame
                {
                    X = value.X,
                    Y = value.Y,
                    Z = value.Z,
                    A = value.A,
                    B = value.B,
                    C = value.C,
                };

        /// <summary>
        /// None and None2 both map to NONE.
        /// </summary>
        internal static KrcTypes.IndividualMames ToAtomsIndividualMames(this IndividualMames individualMames)
        {
            switch (individualMames)
            {
                case IndividualMames.None:
                case IndividualMames.None2:
                    return KrcTypes.IndividualMames.NONE;
                case IndividualMames.Rdc:
                    return KrcTypes.IndividualMames.RDC;
                case IndividualMames.Hd:
                    return KrcTypes.IndividualMames.HD;
                default:
                    throw new ArgumentOutOfRangeException(nameof(individualMames), individualMames, null);
            }
        }

        /// <summary>
        /// None and NONE_X both give NONE, and Delta gives DELTA_KIN.
        /// </summary>
        internal static KinematicClass ToAtomsKinematicClass(this Landalia.MachineConfig.Model.KinematicClass kinematicClass)
        {
            switch (kinematicClass)
            {
                case Landalia.MachineConfig.Model.KinematicClass.Standard:
                    return KinematicClass.STANDARD;
                case Landalia.MachineConfig.Model.KinematicClass.Special:
                    return KinematicClass.SPECIAL;
                case Landalia.MachineConfig.Model.KinematicClass.Test:
                    return KinematicClass.TEST;
                case Landalia.MachineConfig.Model.KinematicClass.Delta:
                    return KinematicClass.DELTA_KIN;
                case Landalia.MachineConfig.Model.KinematicClass.None:
                case Landalia.MachineConfig.Model.KinematicClass.NONE_X:
                    return KinematicClass.NONE;
                default:
                    throw new ArgumentOutOfRangeException(nameof(kinematicClass), kinematicClass, null);
            }
        }

        /// <summary>
        /// Only Robot gives Robot; any other machine type gives Machine, so this converter never
        /// throws.
        /// </summary>
        internal static KinematicTypeEnum ToAtomsKinematicType(this MachineType machineType)
        {
            if (machineType == MachineType.Robot)
            {
                return KinematicTypeEnum.Robot;
            }

            return KinematicTypeEnum.Machine;
        }

        /// <summary>
        /// A mounting orientation of Any is stored as Custom.
        /// </summary>
        internal static MachineOrientation ToAtomsMachineOrientation(
            this MachineMountingOrientation machineMountingOrientation)
        {
            switch (machineMountingOrientation)
            {
                case MachineMountingOrientation.Any:
                    return MachineOrientation.Custom;
                case MachineMountingOrientation.Floor:
                    return MachineOrientation.Floor;
                case MachineMountingOrientation.Ceiling:
                    return MachineOrientation.Ceiling;
                case MachineMountingOrientation.Wall:
                    return MachineOrientation.Wall;
                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(machineMountingOrientation),
                        machineMountingOrientation,
                        null);
            }
        }

        /// <summary>
        /// Ten main axis model types map one to one by name; an unlisted value throws.
        /// </summary>
        internal static MainAxisModelType ToAtomsMainAxisModelType(
            this Landalia.MachineConfig.Model.MainAxisModelType mainAxisModel)
        {
            switch (mainAxisModel)
            {
                case Landalia.MachineConfig.Model.MainAxisModelType.Jointed:
                    return MainAxisModelType.Jointed;
                case Landalia.MachineConfig.Model.MainAxisModelType.Yoke:
                    return MainAxisModelType.Yoke;
                case Landalia.MachineConfig.Model.MainAxisModelType.Linear:
                    return MainAxisModelType.Linear;
                case Landalia.MachineConfig.Model.MainAxisModelType.LinearVertical:
                    return MainAxisModelType.LinearVertical;
                case Landalia.MachineConfig.Model.MainAxisModelType.Articulated:
                    return MainAxisModelType.Articulated;
                case Landalia.MachineConfig.Model.MainAxisModelType.DeltaParallel:
                    return MainAxisModelType.DeltaParallel;
                case Landalia.MachineConfig.Model.MainAxisModelType.Cartesian:
                    return MainAxisModelType.Cartesian;
                case Landalia.MachineConfig.Model.MainAxisModelType.Portal:
                    return MainAxisModelType.Portal;
                case Landalia.MachineConfig.Model.MainAxisModelType.No1Linear:
                    return MainAxisModelType.No1Linear;
                case Landalia.MachineConfig.Model.MainAxisModelType.Not2Linear:
                    return MainAxisModelType.Not2Linear;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mainAxisModel), mainAxisModel, null);
            }
        }

        /// <summary>
        /// Unlike the frame converters, a null input throws ArgumentNullException instead of
        /// producing a default.
        /// </summary>
        internal static MaxTool ToAtomsMaxTool([NotNull] this Landalia.MachineConfig.Model.MaxTool prop)
        {
            if (prop == null)
            {
                throw new ArgumentNullException(nameof(prop));
            }

            return new MaxTool
            {
                LoadCmR = prop.LoadCmR,
                LoadCmZ = prop.LoadCmZ,
                LoadJ = prop.LoadJ,
                LoadM = prop.LoadM,
                ToolR = prop.ToolR,
                ToolZ = prop.ToolZ,
            };
        }

        /// <summary>
        /// OLD_SIM maps to OLD and NEW_SIM to NEW; an unlisted value throws.
        /// </summary>
        internal static DriveSimulationMode ToAtomsMotionDriverSimulation(this Landalia.MachineConfig.Model.DriveSimulationMode driveSimulationMode)
        {
            switch (driveSimulationMode)
            {
                case Landalia.MachineConfig.Model.DriveSimulationMode.OLD_SIM:
                    return DriveSimulationMode.OLD;
                case Landalia.MachineConfig.Model.DriveSimulationMode.NEW_SIM:
                    return DriveSimulationMode.NEW;
                default:
                    throw new ArgumentOutOfRangeException(nameof(driveSimulationMode), driveSimulationMode, null);
            }
        }

        /// <summary>
        /// Builds the description in order: one frame per axis in source order, then the flange,
        /// then the measurement pin, each Frame.Zero when absent. Postfix and axis sequence are set
        /// only when MultiTransformationData is present.
        /// </summary>
        internal static TrafoDescription ToAtomsTrafoDescription(
            this MachineTransformation protoMachineTransformation)
        {
            TrafoDescription trafoDescription = new TrafoDescription();

            foreach (AxisTransformation axis in protoMachineTransformation.Axes)
            {
                trafoDescription.Add(axis.ToAtomsFrame());
            }

            trafoDescription.Flange = protoMachineTransformation.Flange.ToAtomsFrame();

            trafoDescription.MeasurementPin = protoMachineTransformation.MeasurementPin.ToAtomsFrame();

            if (protoMachineTransformation.MultiTransformationData != null)
            {
                trafoDescription.TransformationNamePostfix = protoMachineTransformation.MultiTransformationData.NamePostfix;
                // An empty axis sequence leaves AxisSequence null rather than an empty list.
                trafoDescription.AxisSequence = protoMachineTransformation.MultiTransformationData.AxisSequence.ToExternalAxisSequenceDescription();
            }

            return trafoDescription;
        }

        /// <summary>
        /// Returns null for an empty field. Otherwise each index is parsed case-insensitively as
        /// the ExternalAxis member named E plus the index, so 1 and 3 give E1 and E3. Enum.Parse
        /// throws ArgumentException for an index with no such member.
        /// </summary>
        internal static IList<ExternalAxis> ToExternalAxisSequenceDescription(this Protobuf.Collections.RepeatedField<int> axes)
        {
            if (axes.Count == 0)
            {
                return null;
            }

            var axisSequenceDescription = new List<ExternalAxis>(axes.Count);
            axisSequenceDescription.AddRange(axes.Select(axisIndex =>
                (ExternalAxis)Enum.Parse(typeof(ExternalAxis), $"E{axisIndex}", true)));

            return axisSequenceDescription;
        }

        /// <summary>
        /// Six wrist axis model types map one to one by name; an unlisted value throws.
        /// </summary>
        internal static WristAxisModelType ToAtomsWristAxisModelType(
            this Landalia.MachineConfig.Model.WristAxisModelType wristAxisModel)
        {
            switch (wristAxisModel)
            {
                case Landalia.MachineConfig.Model.WristAxisModelType.Jointed:
                    return WristAxisModelType.Jointed;
                case Landalia.MachineConfig.Model.WristAxisModelType.Yoke:
                    return WristAxisModelType.Yoke;
                case Landalia.MachineConfig.Model.WristAxisModelType.Linear:
                    return WristAxisModelType.Linear;
                case Landalia.MachineConfig.Model.WristAxisModelType.Spherical:
                    return WristAxisModelType.Spherical;
                case Landalia.MachineConfig.Model.WristAxisModelType.No1Linear:
                    return WristAxisModelType.No1Linear;
                case Landalia.MachineConfig.Model.WristAxisModelType.Not2Linear:
                    return WristAxisModelType.Not2Linear;
                default:
                    throw new ArgumentOutOfRangeException(nameof(wristAxisModel), wristAxisModel, null);
            }
        }

        /// <summary>
        /// A null weight becomes 0. Only the diagonal inertia terms Xx, Yy and Zz are kept, placed
        /// in X, Y and Z of a Frame with zero angles. A null load frame gives a mass center of
        /// Frame.Zero.
        /// </summary>
        internal static LoadData ToAtomsLoadData(this Landalia.MachineConfig.Model.LoadData loadData)
        {
            return new LoadData(loadData.Weight ?? 0)
                   {
                       Inertia = new Frame(loadData.Inertia.Xx, loadData.Inertia.Yy, loadData.Inertia.Zz, 0, 0, 0),
                       MassCenterPoint = loadData.Frame.ToAtomsFrame(),
                   };
        }
    }
}
