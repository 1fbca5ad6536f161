/*
 * Maps machine-data files onto model values for one axis, slave drive or tool motor of a machine,
 * reading each value from whichever source file is present. The processor context supplies the
 * axis number, slave drive index or tool motor index that selects the entry. Results come back as
 * mapping results, as file references registered with the files catalog, or as plain values.
 * Several getters prefer the EkoData file and fall back to RobcorDat, returning NotHandled when
 * neither yields data. Initialize registers the mapping groups that MapMessage later dispatches to
 * by field descriptor, and the robot/external-kinematic split (machine number zero or not) selects
 * branches throughout.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Files.EkoData;
    using Io;
    using ModelProcessing;

    public partial class MadaTreeValueMapper : ValueMapperBase
    {
        /// <summary>
        /// Only RobcorDat is consulted here; a missing RobcorDat or an adaption type other than
        /// None or Table ends at NotHandled.
        /// </summary>
        private ModelProcessing.MappingResult GetDamperAdaptionType(ModelProcessing.IProcessorContext context)
        {
            if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
            {
                DamperAdaptionType? adaptionType =
                    this.madaFiles.RobcorDat.Data.GetEko(context.GetAxisNumber())?.Gear?.Damper?.AdaptionType;
                if (adaptionType.HasValue)
                {
                    switch (adaptionType.GetValueOrDefault())
                    {
                        case DamperAdaptionType.None:
                            return ModelProcessing.MappingResult.HandledCompletely(Model.DamperAdaptionType.None);
                        case DamperAdaptionType.Table:
                            return ModelProcessing.MappingResult.HandledCompletely(Model.DamperAdaptionType.Table);
                    }
                }
                else
                {
                    // A null anywhere along the Eko, Gear and Damper chain ends here as handled
                    // with no value, unlike a missing file or an unmatched enum value, which reach
                    // NotHandled below.
                    return ModelProcessing.MappingResult.HandledCompletely();
                }
            }

            return ModelProcessing.MappingResult.NotHandled();
        }

        /// <summary>
        /// Returns null when the damping table is absent; otherwise it registers the file under the
        /// name DampTab.bin, passing OpenRead as a delegate so the catalog can open the stream
        /// itself.
        /// </summary>
        private Model.FileReference GetDampTab()
        {
            if (!this.madaFiles.DampTab.Exists)
            {
                return null;
            }

            return this.filesCatalog.Add("DampTab.bin", this.madaFiles.DampTab.OpenRead);
        }

        /// <summary>
        /// Takes the static rigid body of dynamic-data chain number 1. A chain whose Number is null
        /// counts as 0 and never matches, so the result is null when no chain 1 exists or it has no
        /// StaticRigidBody.
        /// </summary>
        private Model.LoadData GetStaticRigidBody(ModelProcessing.IProcessorContext context)
        {
            var rigidBody = this.madaFiles.AxisData.Data.DynDat.Chains.FirstOrDefault(c => c.Number.GetValueOrDefault() == 1)?.StaticRigidBody;
            if (rigidBody == null)
            {
                return null;
            }

            return new Model.LoadData
            {
                Weight = rigidBody.Mass.M,
                Frame = Tools.Convert.ToFrame(rigidBody.CmFrame),
                Inertia = Tools.Convert.ToInertia(rigidBody.Inertia)
            };
        }

        /// <summary>
        /// Legacy values come first from the $DEF_L_* keys in RobcorDat and are then overwritten as
        /// a whole by the DefaultPayload of chain 1 when present, so dynamic data wins over
        /// RobcorDat.
        /// </summary>
        private Model.LoadData GetDefaultFlangeLoadData(ModelProcessing.IProcessorContext context)
        {
            var legacyFlangeValues = new Model.LoadData
            {
                Weight = this.FromRobcorDat<double?>("$DEF_L_M"),
                Frame = this.FromRobcorDat<Model.Frame>("$DEF_L_CM"),
                Inertia = this.FromRobcorDat<Model.Inertia>("$DEF_L_J")
            };

            var flangeValues = this.madaFiles.AxisData.Data.DynDat.Chains.FirstOrDefault(c => c.Number.GetValueOrDefault() == 1)?.DefaultPayload;
            // All three fields are replaced together, even when a legacy value existed and the
            // payload value is null.
            if (flangeValues != null)
            {
                legacyFlangeValues.Weight = flangeValues.Mass.M;
                legacyFlangeValues.Frame = Tools.Convert.ToFrame(flangeValues.CmFrame);
                legacyFlangeValues.Inertia = Tools.Convert.ToInertia(flangeValues.Inertia);
            }

            // Null is returned only when every field is empty; for example, no chain 1 and only
            // $DEF_L_M set gives a LoadData carrying just the weight.
            if (legacyFlangeValues.Weight == null && legacyFlangeValues.Frame == null && legacyFlangeValues.Inertia == null)
            {
                return null;
            }

            return legacyFlangeValues;
        }

        /// <summary>
        /// Only axis 3 of a robot gets lifting load data; every other axis and every external
        /// kinematic yields null.
        /// </summary>
        private Model.LoadData GetDefaultLoadData(ModelProcessing.IProcessorContext context)
        {
            if (!this.IsRobot() || context.GetAxisNumber() != 3)
            {
                return null;
            }

            // Unlike the flange getter, this always returns an object for robot axis 3, even an
            // empty one when none of the three $DEF_LA3_* keys is set.
            var result = new Model.LoadData();

            var liftingFrame = this.FromRobcorDat<Model.Frame>("$DEF_LA3_CM");
            if (liftingFrame != null)
            {
                result.Frame = liftingFrame;
            }

            var liftingWeight = this.FromRobcorDat<double?>("$DEF_LA3_M");
            if (liftingWeight != null)
            {
                result.Weight = liftingWeight;
            }

            var liftingInertia = this.FromRobcorDat<Model.Inertia>("$DEF_LA3_J");
            if (liftingInertia != null)
            {
                result.Inertia = liftingInertia;
            }

            return result;
        }

        /// <summary>
        /// Maps the configured slave type through GetSlaveType; a null configuration, whether from
        /// a missing MMAxisAdapter file or a slave entry not implementing ISlaveConfiguration,
        /// becomes an InvalidMachineConfigException.
        /// </summary>
        private Model.DriveSlaveType GetDriveSlaveType(ModelProcessing.IProcessorContext context)
        {
            var slaveConfiguration = this.GetSlaveConfiguration(context);

            if (slaveConfiguration != null)
            {
                return GetSlaveType(slaveConfiguration.SlaveType);
            }
            else
            {
                throw new InvalidMachineConfigException("Slave properties without MMAxisAdapter file");
            }
        }

        /// <summary>
        /// Returns the first EkoData axis with the context's axis number, or null. It reads EkoData
        /// without checking that the file exists, so callers check File.Exists before calling it.
        /// </summary>
        private AxisElement GetEkoAxisElement(ModelProcessing.IProcessorContext context)
        {
            var axisNumber = context.GetAxisNumber();
            var ekoAxisElement = this.madaFiles.EkoData.Data.EkoData.Device.Axes.FirstOrDefault(x => x.Number == axisNumber);
            return ekoAxisElement;
        }

        /// <summary>
        /// Null when the axis has no linked sensor or no sensor file for it; otherwise the four
        /// encoder fields are copied one to one.
        /// </summary>
        private Model.AxisEncoderData GetEncoderData(ModelProcessing.IProcessorContext context)
        {
            var sensorFile = this.GetSensorFile(context);
            if (sensorFile == null)
            {
                return null;
            }

            var axisEncoderData = new Model.AxisEncoderData
            {
                Available = sensorFile.EncoderData.Available,
                Offset = sensorFile.EncoderData.Offset,
                RatioMotorEncoder = sensorFile.EncoderData.RatioMotorEncoder,
                IsLinear = sensorFile.EncoderData.IsLinear
            };

            return axisEncoderData;
        }

        /// <summary>
        /// Robot axes are looked up in KrcAxes by the name "A" plus the axis number, e.g. axis 2
        /// becomes "A2"; external axes use the name from GetExternalAxisName. Either way the found
        /// ID goes to the overload below.
        /// </summary>
        private int GetKrcAxisIndex(ModelProcessing.IProcessorContext context)
        {
            if (this.IsRobot())
            {
                var krcAxesAxisElement = this.madaFiles.KrcAxes.Data.Axes.GetAxis($"A{context.GetAxisNumber()}");
                return this.GetKrcAxisIndex(krcAxesAxisElement?.ID);
            }
            else
            {
                var externalAxisName = GetExternalAxisName(context);
                var krcAxesAxisElement = this.madaFiles.KrcAxes.Data.Axes.GetAxis(externalAxisName);
                return this.GetKrcAxisIndex(krcAxesAxisElement?.ID);
            }
        }

        /// <summary>
        /// Converts a KRC axis ID into its position within the NextGenDriveTech axis list. A
        /// missing ID, from an axis not found in KrcAxes, yields 0.
        /// </summary>
        private int GetKrcAxisIndex(int? krcAxisId)
        {
            if (!krcAxisId.HasValue)
            {
                return 0;
            }

            var axisElement = this.madaFiles.NextGenDriveTech.Data.AxisConfig.GetAxis(krcAxisId.Value);
            return this.madaFiles.NextGenDriveTech.Data.AxisConfig.Axis.IndexOf(axisElement);
        }

        /// <summary>
        /// Returns null when the metadata file is absent; otherwise it copies the carriage values
        /// and rebuilds each variation with its pedestals in source order.
        /// </summary>
        private Model.LinearUnitMetadata GetLinearUnitMetadata(ModelProcessing.IProcessorContext context)
        {
            if (!this.madaFiles.LinearUnitMetadata.File.Exists)
            {
                return null;
            }

            var lu = this.madaFiles.LinearUnitMetadata.Data.LinearUnit;

            var result = new Model.LinearUnitMetadata();
            result.CarriageWeight = lu.CarriageWeight;
            result.SupportsCarriageRotation = lu.SupportsCarriageRotation;
            result.TenderCarriageWeight = lu.TenderCarriageWeight;

            foreach (var sourceVariation in lu.Variations)
            {
                var variation = new Model.LinearUnitVariation();
                variation.Name = sourceVariation.Name;
                variation.Series = sourceVariation.Series;

                foreach (var sourcePedestal in sourceVariation.Pedestals)
                {
                    var pedestal = new Model.LinearUnitPedestal();
                    pedestal.Height = sourcePedestal.Height;
                    pedestal.Weight = sourcePedestal.Weight;
                    // The pedestal's rotations are appended to its Positions list rather than
                    // assigned, so they join whatever the new pedestal already holds.
                    pedestal.Positions.AddRange(sourcePedestal.Rotations);

                    variation.Pedestals.Add(pedestal);
                }

                result.Variations.Add(variation);
            }

            return result;
        }

        /// <summary>
        /// An LDP file that exists but is empty counts as absent and yields null.
        /// </summary>
        private Model.FileReference GetLoadData()
        {
            if (!this.madaFiles.LdpFile.Exists || this.madaFiles.LdpFile.IsEmpty())
            {
                return null;
            }

            var fileObject = filesCatalog.Add("LDP.xml", madaFiles.LdpFile.OpenRead);
            return fileObject;
        }

        /// <summary>
        /// EkoData takes precedence: when that file exists, RobcorDat is never consulted, even if
        /// the axis is missing there.
        /// </summary>
        private ModelProcessing.MappingResult GetLowLoadRange(ModelProcessing.IProcessorContext context)
        {
            if (this.madaFiles.EkoData.File.Exists)
            {
                var axisNumber = context.GetAxisNumber();
                var axisElement = this.madaFiles.EkoData.Data.EkoData.Device.Axes.FirstOrDefault(x => x.Number == axisNumber);
                if (axisElement == null)
                {
                    return ModelProcessing.MappingResult.NotHandled();
                }
                // Drivetrain is dereferenced directly, while the rest of the chain is
                // null-tolerant.
                var min = axisElement.Drivetrain.Gear?.Spring?.Adaption?.StiffnessLowLoad?.Min;
                var max = axisElement.Drivetrain.Gear?.Spring?.Adaption?.StiffnessLowLoad?.Max;
                // A missing StiffnessLowLoad or a missing bound still counts as handled, with 0 in
                // its place; an axis without low-load stiffness gives Range {0, 0}.
                return ModelProcessing.MappingResult.HandledCompletely(new Model.Range { Min = min.GetValueOrDefault(), Max = max.GetValueOrDefault() });
            }
            else if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
            {
                // In the RobcorDat branch, a missing StiffnessLowLoad ends at NotHandled, while a
                // missing Min or Max inside it still becomes 0.
                var result = this.madaFiles.RobcorDat.Data.GetEko(context.GetAxisNumber())?.Gear?.Spring?.Adaption
                    ?.StiffnessLowLoad;
                if (result != null)
                {
                    return ModelProcessing.MappingResult.HandledCompletely(new Model.Range { Min = result.Min.GetValueOrDefault(), Max = result.Max.GetValueOrDefault() });
                }
            }

            return ModelProcessing.MappingResult.NotHandled();
        }

        private Model.FileReference GetMdlCtlDataDrvIni()
        {
            if (!this.madaFiles.MdlCtlDataDrvIni.Exists)
            {
                return null;
            }

            return this.filesCatalog.Add("MdlCtlDataDrv.ini", this.madaFiles.MdlCtlDataDrvIni.OpenRead);
        }

        private Model.FileReference GetMotionDriverIni()
        {
            if (!this.madaFiles.MotiondrvIni.Exists)
            {
                return null;
            }

            return this.filesCatalog.Add("motiondrv.ini", this.madaFiles.MotiondrvIni.OpenRead);
        }

        /// <summary>
        /// Like GetLowLoadRange, EkoData wins whenever its file exists; a missing axis or missing
        /// coefficients there end at NotHandled without trying RobcorDat.
        /// </summary>
        private ModelProcessing.MappingResult GetPolynomialCoefficients(ModelProcessing.IProcessorContext context)
        {
            if (this.madaFiles.EkoData.File.Exists)
            {
                var axisElement = this.GetEkoAxisElement(context);
                if (axisElement == null)
                {
                    return ModelProcessing.MappingResult.NotHandled();
                }

                var polynomialCoefficientsElement = axisElement.Drivetrain.Gear?.Spring?.Adaption?.StiffnessLowLoad?.PolynomialCoefficients;

                if (polynomialCoefficientsElement == null)
                {
                    return ModelProcessing.MappingResult.NotHandled();
                }

                return ModelProcessing.MappingResult.HandledCompletely(
                    new Model.PolynomialCoefficients
                    {
                        P11 = polynomialCoefficientsElement.P11,
                        P12 = polynomialCoefficientsElement.P12,
                        P13 = polynomialCoefficientsElement.P13,
                        P14 = polynomialCoefficientsElement.P14,
                        P21 = polynomialCoefficientsElement.P21,
                        P22 = polynomialCoefficientsElement.P22,
                        P23 = polynomialCoefficientsElement.P23,
                        P24 = polynomialCoefficientsElement.P24,
                        P31 = polynomialCoefficientsElement.P31,
                        P32 = polynomialCoefficientsElement.P32,
                        P33 = polynomialCoefficientsElement.P33,
                        P34 = polynomialCoefficientsElement.P34,
                        P41 = polynomialCoefficientsElement.P41,
                        P42 = polynomialCoefficientsElement.P42,
                        P43 = polynomialCoefficientsElement.P43,
                        P44 = polynomialCoefficientsElement.P44
                    });
            }
            else if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
            {
                var result = this.madaFiles.RobcorDat.Data.GetEko(context.GetAxisNumber())?.Gear?.Spring
                    ?.Adaption?.StiffnessLowLoad?.PolynomialCoefficients;

                if (result != null)
                {
                    // The initializer lists the fields column by column instead of row by row, but
                    // each one is assigned by name, so the sixteen values match those of the
                    // EkoData branch.
                    return ModelProcessing.MappingResult.HandledCompletely(
                        new Model.PolynomialCoefficients
                        {
                            P11 = result.P11,
                            P21 = result.P21,
                            P31 = result.P31,
                            P41 = result.P41,
                            P12 = result.P12,
                            P22 = result.P22,
                            P32 = result.P32,
                            P42 = result.P42,
                            P13 = result.P13,
                            P23 = result.P23,
                            P33 = result.P33,
                            P43 = result.P43,
                            P14 = result.P14,
                            P24 = result.P24,
                            P34 = result.P34,
                            P44 = result.P44
                        });
                }
            }

            return ModelProcessing.MappingResult.NotHandled();
        }

        /// <summary>
        /// Generic two-source lookup that yields a handled result. Unlike GetValueFrom, it falls
        /// back to RobcorDat when EkoData exists but lacks the axis, and only fromEkoDataFile is
        /// null-checked.
        /// </summary>
        private ModelProcessing.MappingResult GetResultFrom<T>(
                    ModelProcessing.IProcessorContext context,
                    Func<AxisElement, T> fromEkoDataFile,
                    Func<Files.Robcor.EkoAxis, T> fromRobcorDat)
        {
            if (fromEkoDataFile == null)
            {
                throw new ArgumentNullException("fromEkoDataFile");
            }

            // The EkoData file's existence is checked first, because GetEkoAxisElement reads its
            // data unconditionally.
            AxisElement ekoDataAxisElement = this.madaFiles.EkoData.File.Exists ? this.GetEkoAxisElement(context) : null;
            if (ekoDataAxisElement != null)
            {
                return ModelProcessing.MappingResult.HandledCompletely(fromEkoDataFile(ekoDataAxisElement));
            }

            if (madaFiles.RobcorDat != null && madaFiles.RobcorDat.File.Exists)
            {
                var axisNumber = context.GetAxisNumber();
                Files.Robcor.EkoAxis ekoAxisElement = RobcorDat.GetEko(axisNumber);
                // The callback's value is wrapped as handled even when it is null.
                return ModelProcessing.MappingResult.HandledCompletely(fromRobcorDat(ekoAxisElement));
            }

            return ModelProcessing.MappingResult.NotHandled();
        }

        /// <summary>
        /// Registers RobcorDat under the name $robcor.dat without an existence check, unlike the
        /// other file getters here.
        /// </summary>
        private Model.FileReference GetRobcorDat()
        {
            return filesCatalog.Add("$robcor.dat", this.madaFiles.RobcorDat.File.OpenRead);
        }

        /// <summary>
        /// Null when the axis has no linked sensor; otherwise the sensor file is looked up by the
        /// linked sensor's ID.
        /// </summary>
        private Files.NGSensorFile GetSensorFile(ModelProcessing.IProcessorContext context)
        {
            var linkedSensor = GetLinkedSensor(context);
            if (linkedSensor == null)
            {
                return null;
            }

            return madaFiles.GetSensorFile(linkedSensor.ID);
        }

        /// <summary>
        /// Returns one of the first three singularity bounds from MachineDat. Any index outside 0
        /// to 2, or one beyond the array's length (e.g. index 2 with a two-element array), throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private int GetSingulPos(int index)
        {
            int[] singulBound = MachineDat.GetSingulPos();
            if (index == 0 && singulBound.Length >= 1)
            {
                return singulBound[0];
            }
            else if (index == 1 && singulBound.Length >= 2)
            {
                return singulBound[1];
            }
            else if (index == 2 && singulBound.Length >= 3)
            {
                return singulBound[2];
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        /// <summary>
        /// Resolves the slave entry for the current axis and slave drive index, or null when the
        /// MMAxisAdapter file is missing.
        /// </summary>
        private Files.MMAxisAdapter.ISlaveConfiguration GetSlaveConfiguration(ModelProcessing.IProcessorContext context)
        {
            if (this.madaFiles.MmAxisAdapter.File.Exists)
            {
                var axisId = this.GetAxisId(context.GetAxisNumber());
                var drive = this.madaFiles.MmAxisAdapter.Data.FindDrive(axisId.Value);

                var index = context.GetSlaveDriveIndex();

                // An out-of-range slave index fails in the indexer; an entry that does not
                // implement ISlaveConfiguration becomes null through the as-cast, which the slave
                // getters below turn into an InvalidMachineConfigException.
                return drive.Slaves[index] as Files.MMAxisAdapter.ISlaveConfiguration;
            }

            return null;
        }

        /// <summary>
        /// This and the following slave getters share one pattern: they return a single property of
        /// the slave configuration and throw when there is none.
        /// </summary>
        private double? GetSlavePositionLag(ModelProcessing.IProcessorContext context)
        {
            var slaveConfiguration = this.GetSlaveConfiguration(context);
            if (slaveConfiguration != null)
            {
                return slaveConfiguration.PositionLag;
            }
            else
            {
                throw new InvalidMachineConfigException("No matching slave entry found in MMAxisAdapter file");
            }
        }

        private bool? GetSlaveReversion(ModelProcessing.IProcessorContext context)
        {
            var slaveConfiguration = this.GetSlaveConfiguration(context);

            if (slaveConfiguration != null)
            {
                return slaveConfiguration.Reversion;
            }
            else
            {
                throw new InvalidMachineConfigException("No matching slave entry found in MMAxisAdapter file");
            }
        }

        private double? GetSlaveSpeedLag(ModelProcessing.IProcessorContext context)
        {
            var slaveConfiguration = this.GetSlaveConfiguration(context);

            if (slaveConfiguration != null)
            {
                return slaveConfiguration.SpeedLag;
            }
            else
            {
                throw new InvalidMachineConfigException("No matching slave entry found in MMAxisAdapter file");
            }
        }

        private double? GetSlaveTensioning(ModelProcessing.IProcessorContext context)
        {
            var slaveConfiguration = this.GetSlaveConfiguration(context);

            if (slaveConfiguration != null)
            {
                return slaveConfiguration.Tensioning;
            }
            else
            {
                throw new InvalidMachineConfigException("No matching slave entry found in MMAxisAdapter file");
            }
        }

        private double? GetSlaveTorqueRatio(ModelProcessing.IProcessorContext context)
        {
            var slaveConfiguration = this.GetSlaveConfiguration(context);

            if (slaveConfiguration != null)
            {
                return slaveConfiguration.TorqueRatio;
            }
            else
            {
                throw new InvalidMachineConfigException("No matching slave entry found in MMAxisAdapter file");
            }
        }

        /// <summary>
        /// Returns a fixed controller path whenever RobcorDat exists, without checking that the
        /// stiffness table file itself is present.
        /// </summary>
        private ModelProcessing.MappingResult GetSpringTablePath(ModelProcessing.IProcessorContext context)
        {
            if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
            {
                return ModelProcessing.MappingResult.HandledCompletely(@"Config/User/Common/Mada/StiffTab.bin");
            }

            return ModelProcessing.MappingResult.NotHandled();
        }

        /// <summary>
        /// Returns null when the stiffness table is absent; otherwise it registers the table under
        /// the name StiffTab.bin.
        /// </summary>
        private Model.FileReference GetStiffTab()
        {
            if (!this.madaFiles.StiffTab.Exists)
            {
                return null;
            }

            return this.filesCatalog.Add("StiffTab.bin", this.madaFiles.StiffTab.OpenRead);
        }

        /// <summary>
        /// ElementAt throws ArgumentOutOfRangeException when the context's tool motor index is at
        /// or beyond the number of tool motors in the axis file.
        /// </summary>
        private Files.AxisFile.ToolMotor GetToolMotor(ModelProcessing.IProcessorContext context)
        {
            return this.GetAxisFile(context).ToolMotors.ElementAt(context.GetToolMotorIndex());
        }

        /// <summary>
        /// Robots decide from RobcorDat keys first; the AxisData fallback below applies to external
        /// kinematics and to robots that have none of these keys.
        /// </summary>
        private bool GetUseDynamicModel(ModelProcessing.IProcessorContext context)
        {
            if (this.IsRobot())
            {
                // $EXT_DYN_DAT takes precedence: if it is present but not STEP2, the result is
                // false even when $ADAP_ACC or $OPT_MOVE says STEP2.
                if (RobcorDat.Contains("$EXT_DYN_DAT"))
                {
                    return "STEP2".Equals(this.FromRobcorDat<string>("$EXT_DYN_DAT"), StringComparison.InvariantCultureIgnoreCase);
                }
                else if (RobcorDat.Contains("$ADAP_ACC") || RobcorDat.Contains("$OPT_MOVE"))
                {
                    // A leading '#' is stripped before the case-insensitive compare, so "#step2"
                    // in either key counts as STEP2.
                    return "STEP2".Equals(
                        this.FromRobcorDat<string>("$ADAP_ACC")?.TrimStart('#'),
                        StringComparison.InvariantCultureIgnoreCase)
                        ||
                        "STEP2".Equals(
                            this.FromRobcorDat<string>("$OPT_MOVE")?.TrimStart('#'),
                            StringComparison.InvariantCultureIgnoreCase);
                }
            }

            if (!this.madaFiles.AxisData.File.Exists)
            {
                return false;
            }

            // Axis numbers are walked from 1 to the number of identifiers, and axes without an ID
            // are skipped; the first one with a matching DynDat axis entry makes the result true.
            var numberOfAxes = GetAxisIdentifiers().Count();
            for (var axisNumber = 1; axisNumber <= numberOfAxes; axisNumber++)
            {
                var axisId = this.GetAxisId(axisNumber);

                if (axisId == null)
                {
                    continue;
                }

                var axisElement =
                    this.madaFiles.AxisData.Data.DynDat.Axis.FirstOrDefault(a => a.Number.Equals(axisId));

                if (axisElement != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the raw callback value instead of a mapping result. When EkoData exists, its
        /// callback receives the matching element or null and RobcorDat is never tried; default(T)
        /// comes back when neither file exists.
        /// </summary>
        private T GetValueFrom<T>(
            ModelProcessing.IProcessorContext context,
            Func<AxisElement, T> fromEkoDataFile,
            Func<Files.Robcor.EkoAxis, T> fromRobcorDat)
        {
            if (this.madaFiles.EkoData.File.Exists)
            {
                int axisNumber = context.GetAxisNumber();
                AxisElement ekoAxisElement = this.madaFiles.EkoData.Data.EkoData.Device.Axes.FirstOrDefault(x => x.Number == axisNumber);
                return fromEkoDataFile(ekoAxisElement);
            }
            else if (this.madaFiles.RobcorDat != null && this.madaFiles.RobcorDat.File.Exists)
            {
                int axisNumber = context.GetAxisNumber();
                Files.Robcor.EkoAxis ekoAxisElement = RobcorDat.GetEko(axisNumber);
                return fromRobcorDat(ekoAxisElement);
            }

            return default(T);
        }

        /// <summary>
        /// Registers every mapping group; the branch at the end must run after the drive mappings
        /// so that each kind of machine gets its own handling of EkoDriveProperties.
        /// </summary>
        private void Initialize()
        {
            this.RegisterMachineMappings();
            this.RegisterCommonPropertiesMappings();
            this.RegisterRobotPropertiesMappings();
            this.RegisterAxisMappings();
            this.RegisterDriveMappings();
            this.RegisterExternalKinematicProperties();
            this.RegisterDynamicData();

            if (this.IsRobot())
            {
                this.RegisterEkoData();
            }
            else
            {
                // External kinematics get a complete mapping that yields null for
                // EkoDriveProperties instead of the EkoData registrations used for robots.
                this.Mappings.RegisterComplete<Model.DriveProperties, Model.EkoDriveProperties>(22, c => null);
            }
        }

        /// <summary>
        /// Machine number 0 is the robot; every other number is an external kinematic.
        /// </summary>
        private bool IsRobot()
        {
            return this.machineNumber == 0;
        }

        private bool IsExternalKinematic()
        {
            return !this.IsRobot();
        }

        private bool IsMultiTrafoExternalKinematic()
        {
            // The transformation numbers are only read for external kinematics, thanks to
            // short-circuit evaluation, and more than one of them makes it multi-trafo.
            return this.IsExternalKinematic() && this.externalKinematicTransformationNumbers.Value.Count > 1;
        }

        /// <summary>
        /// Dispatches to the mapping registered for the context's field descriptor; a field with no
        /// registration yields NotHandled instead of an error.
        /// </summary>
        private ModelProcessing.MappingResult MapMessage(ModelProcessing.IProcessorContext context)
        {
            Func<ModelProcessing.IProcessorContext, ModelProcessing.MappingResult> result;

            if (this.Mappings.TryGetValue(context.FieldDescriptor, out result))
            {
                return result(context);
            }

            return ModelProcessing.MappingResult.NotHandled();
        }
    }
}
