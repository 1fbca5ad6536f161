/*
 * Generates servo gun settings for the machine data file and the servo gun file eg_extern.dat when
 * at least one axis is typed as a servo gun. CheckPlausibility has to run first: it finds the gun
 * axes, loads $custom.dat and eg_extern.dat, and checks each gun's joint coupling.
 * DoPreBuildActions and Build do nothing unless a gun was found. Build sets brake delay and async
 * mode, maps each gun axis to its drive channel and a running slot number, builds a coupling bit
 * mask, and sets the gun axes' bits in the $ASYNC_T1_FAST mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CodeGeneration;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.FileBuilders;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;

namespace BelneVel.MadaConfig.CodeGeneration.AdditionalBuilders
{
    public class ServoGunDatFileBuilder : DatFileBuilder
    {
        /// <summary>
        /// Matched against the start of each axis's MoreSpecificType value, so any value beginning
        /// with this text counts as a servo gun.
        /// </summary>
        private const string servogunFcType = "ServoGunFC";

        private readonly IEnumerable<DriveChannel> axisList;
        private readonly IKinematicRelationsResolver kinematicRelationsResolver;
        private readonly string servogunPath;
        /// <summary>
        /// Filled by FindServoGun with each matching axis; later loops walk axisList and use
        /// Contains on this list to pick out the gun axes.
        /// </summary>
        private readonly List<IKinematicNodeWrapper> servoGuns = new List<IKinematicNodeWrapper>();

        private KrlIntegerClass asyncMode;
        private KrlIntegerClass asyncT1Fast;
        private KrlIntegerClass brkDelEx;
        private KrlIntegerClass coupleAxis;
        private KrlModuleModelWrapper customDat;
        private KrlArrayClass<KrlIntegerClass> driveChannel;

        /// <summary>
        /// Set only through CheckPlausibility, so it stays false until that call has run.
        /// </summary>
        private bool foundServoGun;
        private KrlModuleModelWrapper servoGunEgExtern;
        private KrlArrayClass<KrlIntegerClass> servogunExAxis;

        public ServoGunDatFileBuilder(IDeviceController deviceController, IServiceProvider serviceProvider, IEnumerable<DriveChannel> axisList) :
            base(deviceController, serviceProvider)
        {
            this.axisList = axisList;
            TargetFile = FilePathProvider.GetPath(ConfigFiles.MachineDat);
            // The servo gun file sits in a ServoGun_FC subfolder of the tech path. It is loaded in
            // CheckPlausibility into servoGunEgExtern.
            servogunPath = FilePathProvider.GetTechPath() + "ServoGun_FC\\" + "eg_extern.dat";
            // The as-cast gives null if no resolver is registered. IsCouplingGun is its only user.
            kinematicRelationsResolver = serviceProvider.GetService(typeof(IKinematicRelationsResolver)) as IKinematicRelationsResolver;
        }

        public override void Build(IPlatformModel model)
        {
            if (!foundServoGun)
                return;

            // Scalar parameters are set first, then the per-axis arrays and the coupling mask,
            // then the T1 mask.
            SetServoGunParameters();
            SetArrayParameters();
            SetAsyncT1();
        }

        public override IPlausibilityCheckResult CheckPlausibility()
        {
            // Gun discovery happens here and not in Build, because DoPreBuildActions and Build
            // both depend on the flag it sets.
            foundServoGun = FindServoGun();
            if (!foundServoGun)
                return new PlausibilityCheckResult();

            // Without a gun, an empty result is returned before the base check runs, so no further
            // checks happen.
            var checkResult = base.CheckPlausibility();
            checkResult.ResultName = "ServoGunCheck";
            try
            {
                // A failed load does not stop the check. It adds an unresolved error, and the
                // eg_extern.dat load is still tried. On a first run the field then stays null.
                customDat = FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(DeviceController, FilePathProvider.GetPath(ConfigFiles.CustomDat), true) as KrlModuleModelWrapper;
            }
            catch (Exception)
            {
                var result = new PlausibilityCheckResult { HasUnresolvedErrors = true, ResultName = "CustomDatLoadCheck" };
                result.SetMessage("DatFileLoadFailed", "ServoGun FC", DeviceController.DisplayName, "$custom.dat");
                checkResult.Add(result);
            }
            try
            {
                servoGunEgExtern = FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(DeviceController, servogunPath, true) as KrlModuleModelWrapper;
            }
            catch (Exception)
            {
                var result = new PlausibilityCheckResult { HasUnresolvedErrors = true, ResultName = "EGExternLoadCheck" };
                result.HasUnresolvedErrors = true;
                result.SetMessage("DatFileLoadFailed", "ServoGun FC", DeviceController.DisplayName, "eg_extern.dat");
                checkResult.Add(result);
            }
            // The coupling check runs even when a file failed to load.
            checkResult.Add(CheckCoupling());
            return checkResult;
        }

        public override void DoPreBuildActions(IPlatformModel model)
        {
            if (!foundServoGun)
                return;
            base.DoPreBuildActions(model);
        }

        protected override void GetVariables()
        {
            // Variables come from three models: the target machine data file, $custom.dat and
            // eg_extern.dat. The last two must have loaded in CheckPlausibility.
            brkDelEx = DatFile.GetVariable<KrlIntegerClass>("$BRK_DEL_EX");
            asyncT1Fast = DatFile.GetVariable<KrlIntegerClass>("$ASYNC_T1_FAST");

            asyncMode = customDat.GetVariable<KrlIntegerClass>("$ASYNC_MODE");
            servogunExAxis = servoGunEgExtern.GetVariable<KrlArrayClass<KrlIntegerClass>>("EG_SERVOGUN_EXAXIS");
            driveChannel = servoGunEgExtern.GetVariable<KrlArrayClass<KrlIntegerClass>>("EG_DRIVE_CHANNEL");
            coupleAxis = servoGunEgExtern.GetVariable<KrlIntegerClass>("EG_COUPLE_AXIS");
        }

        protected override void ResetValues()
        {
            // Writes 0 in hex notation here, while SetServoGunParameters writes 1.
            asyncMode = customDat.GetVariable<KrlIntegerClass>("$ASYNC_MODE");
            asyncMode.OutputStyle = OutputStyle.HexadecimalNotation;
            asyncMode.NumericValue = 0;

            coupleAxis.Reset();

            servogunExAxis.Reset();
            // The gun count is reset to 1 here; nothing in this class changes it afterwards.
            servoGunEgExtern.SetVariable("EG_GUN_NBR", 1);
            driveChannel.Reset();
        }

        private IPlausibilityCheckResult CheckCoupling()
        {
            var result = new PlausibilityCheckResult {
                ResultName = "ServoGunCouplingCheck"
            };
            // The result is a container. It holds one child error per gun whose joint has coupling
            // off, and stays empty when all are coupled.
            foreach (var servogun in servoGuns)
            {
                var servoGunResult = new PlausibilityCheckResult();
                if (!servogun.KinematicNode.Joint.Coupling)
                {
                    servoGunResult.HasUnresolvedErrors = true;
                    servoGunResult.SetMessage("ServoGunCouplingFailed", servogun.KinematicNode.KinematicMachine.DisplayName);
                    result.Add(servoGunResult);
                }
            }
            return result;
        }

        private bool FindServoGun()
        {
            foreach (var driveChannel in axisList)
                foreach (var axis in driveChannel)
                {
                    // The lookup uses the machine data of the kinematic machine that owns the axis
                    // node.
                    var param = axis.MadaParameterProvider.GetMadaByName(axis.KinematicNode.KinematicMachine.MachineData, "MoreSpecificType");
                    // A missing parameter is skipped. Any value starting with "ServoGunFC"
                    // matches, and matching axes are appended in axisList order.
                    if (param != null && ((string)param.ParameterValue).StartsWith(servogunFcType))
                    {
                        foundServoGun = true;
                        servoGuns.Add(axis);
                    }
                }
            return foundServoGun;
        }

        private IKinematicMachine GetRobot()
        {
            // The robot is the first active device that is a serial kinematic machine. Null is
            // returned when there is none.
            foreach (IActiveDevice device in DeviceController.ActiveDevices)
                if (device is IKinematicMachine && ((IKinematicMachine)device).KinematikType == KinematicTypeEnum.Serial)
                    return device as IKinematicMachine;
            return null;
        }

        private bool IsCouplingGun(IKinematicNode kinematicNode)
        {
            var robot = GetRobot();
            if (robot == null)
                return false;
            // A gun counts as coupled when the resolver reports its machine as either the robot's
            // rob-root kinematic or its tool kinematic. Without a robot, no gun counts.
            if (kinematicRelationsResolver.IsRobRootKinematic(robot, kinematicNode.KinematicMachine))
                return true;
            if (kinematicRelationsResolver.IsToolKinematic(robot, kinematicNode.KinematicMachine))
                return true;
            return false;
        }

        private void SetArrayParameters()
        {
            // ecouple collects one bit per coupled gun, starting from 0, so any earlier mask value
            // is replaced.
            var ecouple = 0;
            var servogunExAxisNr = 1;
            foreach (var driveChannel in axisList)
                foreach (var servoGun in driveChannel)
                {
                    if (!servoGuns.Contains(servoGun))
                        continue;
                    // The loop variable shadows the field name, so the array field is reached
                    // through this. It is indexed by axis number and receives the group's
                    // DriveChannelId.
                    this.driveChannel[servoGun.AxisIndex].SetValue(driveChannel.DriveChannelId);
                    // Slots are numbered from 1 in iteration order. Example: guns on axes 7 and 8
                    // give slot 1 = 7 and slot 2 = 8.
                    servogunExAxis[servogunExAxisNr].SetValue(servoGun.AxisIndex);

                    if (IsCouplingGun(servoGun.KinematicNode))
                        ecouple |= (int)Math.Pow(2, (servoGun.AxisIndex) - 1);

                    servogunExAxisNr++;
                }

            coupleAxis.OutputStyle = OutputStyle.HexadecimalNotation;
            coupleAxis.SetValue(ecouple);
        }

        private void SetAsyncT1()
        {
            // The mask starts from the current file value, so bits already set for other axes are
            // kept and only the gun bits are added.
            var t1Fast = asyncT1Fast.Value;
            foreach (var driveChannel in axisList)
                foreach (var servoGun in driveChannel)

                    if (servoGuns.Contains(servoGun))
                        t1Fast |= (int)Math.Pow(2, servoGun.AxisIndex - 1);

            asyncT1Fast.OutputStyle = OutputStyle.HexadecimalNotation;
            asyncT1Fast.SetValue(t1Fast);
        }

        private void SetServoGunParameters()
        {
            brkDelEx = DatFile.GetVariable<KrlIntegerClass>("$BRK_DEL_EX");
            // The brake delay is set to 3500 whenever a gun exists.
            brkDelEx.NumericValue = 3500;

            asyncMode = customDat.GetVariable<KrlIntegerClass>("$ASYNC_MODE");
            asyncMode.OutputStyle = OutputStyle.HexadecimalNotation;
            // The value 1 is shown in hex; ResetValues sets the same variable back to 0.
            asyncMode.NumericValue = 1;
        }
    }
}
