/*
 * Fills the machine.dat variables that describe external axes and external kinematics around one
 * robot, working on values held by the inherited DatFile. DoPreBuildActions locates the robot
 * first, and GetVariables binds the fields below to DatFile variables; both must have run before
 * ResetValues or Build, because every setter writes through those fields and every resolver call
 * compares against the robot. Build first orders the external kinematics (the root-mounting
 * kinematic first, then base kinematics) and writes their ET blocks. It then walks every axis of
 * every drive channel, writing per-axis slots shifted past the robot's own axes, and finishes with
 * the axis count, the brake mode bit and the root frames. extKinSequence and nextExKinEnum are
 * state shared between these steps and are cleared at the start of each Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// This class provides methods to compose the machine.dat file.
    /// </summary>
    public class MachineDatFileBuilder : DatFileBuilder
    {
        /// <summary>
        /// Written into $AXIS_TYPE for unused slots in ResetValues; it is the same code SetAxisType
        /// writes for a rotational axis.
        /// </summary>
        private const int AxisTypeDefaultValue = 3;
        /// <summary>
        /// Written into $RED_ACC_EMX for every slot above the robot's axes when values are reset.
        /// </summary>
        private const int RedAccEmxDefaultValue = 100;
        /// <summary>
        /// Inclusive lower bound for both soft end switches of a rotational axis in CheckSoftEnd:
        /// -358 passes, -358.5 or -359 is reported.
        /// </summary>
        private const int MinRotEndSwitch = -358;
        /// <summary>
        /// Inclusive upper bound that pairs with MinRotEndSwitch; 358 passes, 359 is reported.
        /// </summary>
        private const int MaxRotEndSwitch = 358;
        /// <summary>
        /// ResetBrakeMode keeps only the three lowest bits of $BRK_MODE, e.g. 13 (binary 1101)
        /// &amp; 7 gives 5.
        /// </summary>
        private const int BrkModeResetBitMask = 7;
        /// <summary>
        /// Build ORs this bit into $BRK_MODE when any axis is coupled, e.g. 5 | 8 gives 13; since
        /// the reset mask drops it, a later reset clears it again.
        /// </summary>
        private const int EnableAsyncAxModeBitMask = 8;

        /// <summary>
        /// Each DriveChannel enumerates node wrappers; Build, CheckSoftEnd and the axis count all
        /// follow this enumeration order.
        /// </summary>
        private readonly IEnumerable<DriveChannel> axisList;
        /// <summary>
        /// Decides for a machine whether it is the kinematic the robot is mounted on (rob root) or
        /// a base kinematic; the result picks the ET slot and type.
        /// </summary>
        private readonly IKinematicRelationsResolver kinematicRelationsResolver;
        private readonly IKinematicMachineInformationProvider robotInformationProvider;

        /// <summary>
        /// These fields are bound by GetVariables to variables of DatFile; they stay null until it
        /// has run, so ResetValues and Build depend on it.
        /// </summary>
        private KrlArrayClass<KrlRealClass> apoDisPtp;
        private KrlIntegerClass asyncT1Fast;
        private KrlArrayClass<KrlIntegerClass> axisDir;
        private KrlArrayClass<KrlRealClass> axisJerk;
        private KrlArrayClass<KrlIntegerClass> axisTypes;
        private KrlArrayClass<KrlRealClass> emtMax;
        private KrlStructClass externalKin;
        /// <summary>
        /// External kinematics in ET order: the position in this list plus one is the N in the
        /// $ETN_ variable names, and GenerateTransformationCode looks machines up here.
        /// </summary>
        private List<IKinematicMachine> extKinSequence = new List<IKinematicMachine>();
        private KrlArrayClass<KrlRealClass> inPosMa;
        private KrlArrayClass<KrlRealClass> incExtAx;
        private KrlE6AxisClass jerkMaAx;
        private KrlArrayClass<KrlRealClass> mames;
        /// <summary>
        /// Last ET type name handed out by GetNextExKinString; null means the next call starts
        /// again at the first name.
        /// </summary>
        private string nextExKinEnum;
        private KrlArrayClass<KrlStructClass> ratMotAx;
        private KrlArrayClass<KrlIntegerClass> redAccAxc;
        private KrlArrayClass<KrlIntegerClass> redAccEmx;
        private KrlArrayClass<KrlIntegerClass> redAccOv;
        private KrlArrayClass<KrlIntegerClass> redVelAxc;
        /// <summary>
        /// Set by GetRobot; stays null if no active device is a robot-type kinematic machine.
        /// </summary>
        private IKinematicMachine robot;
        private KrlArrayClass<KrlRealClass> softNEnd;
        private KrlArrayClass<KrlRealClass> softPEnd;
        private KrlArrayClass<KrlRealClass> velAxJus;
        private KrlArrayClass<KrlRealClass> velAxisMa;
        private KrlFrameClass robRoot;
        private KrlFrameClass erSysRoot;
        private KrlIntegerClass brkMode;

        /// <summary>
        /// Creates a new instance of type <see cref="MachineDatFileBuilder"/>.
        /// </summary>
        /// <param name="deviceController">A device controller instance providing access to all devices within the project.</param>
        /// <param name="serviceProvider">A service provider providing implementation for the passed interfaces.</param>
        /// <param name="axisList">A list of <see cref="DriveChannel"/> instances with a one-to-one conversion. </param>
        /// <param name="robotInformationProvider">A kinematic machine information provider.</param>
        public MachineDatFileBuilder(IDeviceController deviceController,
            IServiceProvider serviceProvider,
            IEnumerable<DriveChannel> axisList,
            IKinematicMachineInformationProvider robotInformationProvider)
            : base(deviceController, serviceProvider)
        {
            this.axisList = axisList;
            this.robotInformationProvider = robotInformationProvider;
            // The output path comes from the file path provider's entry for machine.dat rather
            // than from the caller.
            TargetFile = FilePathProvider.GetPath(ConfigFiles.MachineDat);
            // The resolver is fetched as a service; the as cast yields null if none is registered
            // under that type.
            kinematicRelationsResolver = serviceProvider.GetService(typeof(IKinematicRelationsResolver)) as IKinematicRelationsResolver;
        }

        /// <summary>
        /// Builds the machine.dat file.
        /// </summary>
        /// <param name="model"></param>
        public override void Build(IPlatformModel model)
        {
            // in the first step generate all dependencies
            // 1) sort the machines beginning with those which has no parent
            var axisCount = 0;
            // Becomes true if at least one joint of any channel reports Coupling, and then
            // switches on the asynchronous bit below.
            var asynAxMode = false;
            // Both pieces of state are cleared so a repeated Build neither appends machines twice
            // nor continues the ET type letters from the previous run.
            extKinSequence = new List<IKinematicMachine>();
            nextExKinEnum = null;
            // Must run before the axis loop, because GenerateTransformationCode reads each
            // machine's ET index from extKinSequence.
            GenerateKinematicMachines();

            // we need to generate a list of all kinematic nodes with the channel preserving order as a base of communication with the customer.
            foreach (var channel in axisList)
            {
                // Every wrapper is counted, so channels holding 2 and 1 wrappers give $EX_AX_NUM =
                // 3.
                foreach (var wrapper in channel)
                {
                    asynAxMode |= wrapper.KinematicNode.Joint.Coupling;
                    GenerateEntriesForAxis(wrapper);
                    axisCount++;
                }
            }

            // The count is the number of external axes written, not the number of channels.
            DatFile.SetVariable("$EX_AX_NUM", axisCount);
            if (asynAxMode)
            {
                // The bit is ORed onto whatever value the reset left in $BRK_MODE, so the lower
                // bits are preserved.
                brkMode.NumericValue = ((int)brkMode.NumericValue) | EnableAsyncAxModeBitMask;
            }

            // Runs last and independently of the axis entries; it only depends on the robot and
            // the provider's kinematic machine.
            SetRootFrames();
        }

        private void GenerateKinematicMachines()
        {
            // If several devices qualify as rob-root kinematics, only the last one in
            // ActiveDevices order is kept.
            IKinematicMachine rootMachine = null;
            foreach (var device in DeviceController.ActiveDevices)
            {
                var deviceAsKinematicMachine = device as IKinematicMachine;
                // Skips devices that are not kinematic machines and the robot itself.
                if (deviceAsKinematicMachine != null && deviceAsKinematicMachine != robot)
                {
                    // The rob-root test comes first, so a machine that passes both tests is placed
                    // as the root and not as a base kinematic.
                    if (kinematicRelationsResolver.IsRobRootKinematic(robot, deviceAsKinematicMachine))
                    {
                        rootMachine = deviceAsKinematicMachine;
                    }
                    else if (kinematicRelationsResolver.IsBaseKinematic(robot, deviceAsKinematicMachine))
                    {
                        // Base kinematics keep the order in which ActiveDevices yields them.
                        extKinSequence.Add(deviceAsKinematicMachine);
                    }
                }
            }

            if (rootMachine != null)
            {
                // Putting the root machine at the front makes it ET1 and shifts every base
                // kinematic up by one.
                extKinSequence.Insert(0, rootMachine);
            }

            // ET indexes are 1-based: a root machine and two base kinematics become ET1 (ERSYS),
            // ET2 (EASYS) and ET3 (EBSYS).
            var machineIndex = 1;
            foreach (var machine in extKinSequence)
            {
                GenerateEntriesForMachine(machine, machineIndex);
                machineIndex++;
            }
        }

        /// <summary>
        /// The robot is searched here, ahead of Build, because the resolver calls in Build all
        /// compare machines against it.
        /// </summary>
        public override void DoPreBuildActions(IPlatformModel model)
        {
            base.DoPreBuildActions(model);
            GetRobot();
        }

        /// <summary>
        /// Extends the inherited check with one soft end switch result per axis, grouped under a
        /// fixed result name.
        /// </summary>
        public override IPlausibilityCheckResult CheckPlausibility()
        {
            IPlausibilityCheckResult result = base.CheckPlausibility();
            result.ResultName = "MachineDatPlausiCheck";
            result.Add(CheckSoftEnd());
            return result;
        }

        /// <summary>
        /// Binds the fields to DatFile: most axis arrays are created with 12 entries, $INC_EXTAX
        /// with 6, and the rest are fetched as existing variables.
        /// </summary>
        protected override void GetVariables()
        {
            axisTypes = DatFile.CreateArray<KrlIntegerClass>("$AXIS_TYPE", 12);
            mames = DatFile.CreateArray<KrlRealClass>("$MAMES", 12);
            ratMotAx = DatFile.CreateArray<KrlStructClass>("$RAT_MOT_AX", "FRA", 12);
            velAxisMa = DatFile.CreateArray<KrlRealClass>("$VEL_AXIS_MA", 12);
            redVelAxc = DatFile.CreateArray<KrlIntegerClass>("$RED_VEL_AXC", 12);
            redAccAxc = DatFile.CreateArray<KrlIntegerClass>("$RED_ACC_AXC", 12);
            redAccOv = DatFile.CreateArray<KrlIntegerClass>("$RED_ACC_OV", 12);
            redAccEmx = DatFile.CreateArray<KrlIntegerClass>("$RED_ACC_EMX", 12);
            velAxJus = DatFile.CreateArray<KrlRealClass>("$VEL_AX_JUS", 12);
            emtMax = DatFile.CreateArray<KrlRealClass>("$L_EMT_MAX", 12);
            apoDisPtp = DatFile.CreateArray<KrlRealClass>("$APO_DIS_PTP", 12);
            var jerk = DatFile.GetVariable<KrlStructClass>("$JERK_MA");
            // The as cast leaves jerkMaAx null if the AX member is not an E6 axis value; SetJerkMa
            // then logs the parameter as missing.
            jerkMaAx = jerk.StructInternals["AX"] as KrlE6AxisClass;
            inPosMa = DatFile.CreateArray<KrlRealClass>("$IN_POS_MA", 12);
            axisDir = DatFile.CreateArray<KrlIntegerClass>("$AXIS_DIR", 12);
            incExtAx = DatFile.CreateArray<KrlRealClass>("$INC_EXTAX", 6);
            axisJerk = DatFile.CreateArray<KrlRealClass>("$AXIS_JERK", 12);
            externalKin = DatFile.GetVariable<KrlStructClass>("$EX_KIN");
            softPEnd = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$SOFTP_END");
            softNEnd = DatFile.GetVariable<KrlArrayClass<KrlRealClass>>("$SOFTN_END");
            asyncT1Fast = DatFile.GetVariable<KrlIntegerClass>("$ASYNC_T1_FAST");
            erSysRoot = DatFile.GetVariable<KrlFrameClass>("$ERSYSROOT");
            robRoot = DatFile.GetVariable<KrlFrameClass>("$ROBROOT");
            brkMode = DatFile.GetVariable<KrlIntegerClass>("$BRK_MODE");
        }

        /// <summary>
        /// Returns the file to a neutral state before Build writes it: all six ET blocks are
        /// cleared, and every slot above the robot's own axes gets defaults.
        /// </summary>
        protected override void ResetValues()
        {
            // Runs for ET1 to ET6, matching the six type names GetNextExKinString can hand out.
            for (int i = 1; i < 7; i++)
            {
                DatFile.SetVariable("$ET" + i + "_NAME", string.Empty);
                var exKinType = (KrlEnumerationClass)externalKin.StructInternals["ET" + i];
                exKinType.Value = exKinType["NONE"];
                var exKinAngX = DatFile.GetVariable<KrlStructClass>("$ET" + i + "_AX");
                // Clears TR_A1 to TR_A3, the three axis assignments a single external kinematic
                // can have.
                for (int exKinIndex = 1; exKinIndex < 4; exKinIndex++)
                {
                    var exKinAngle =
                        (KrlEnumerationClass)exKinAngX.StructInternals["TR_A" + exKinIndex];
                    exKinAngle.Value = exKinAngle["NONE"];
                }

                // Each of the five frames of the block is set to six zeros (X, Y, Z, A, B, C).
                DatFile.GetVariable<KrlFrameClass>("$ET" + i + "_TA1KR").SetValues(new double[6]);
                DatFile.GetVariable<KrlFrameClass>("$ET" + i + "_TA2A1").SetValues(new double[6]);
                DatFile.GetVariable<KrlFrameClass>("$ET" + i + "_TA3A2").SetValues(new double[6]);
                DatFile.GetVariable<KrlFrameClass>("$ET" + i + "_TFLA3").SetValues(new double[6]);
                DatFile.GetVariable<KrlFrameClass>("$ET" + i + "_TPINFL").SetValues(new double[6]);
            }

            // Slots are 1-based and only those above the robot's axes are touched: with 6 robot
            // axes and 12 slots, slots 7 to 12 are reset.
            for (int i = robotInformationProvider.AxesCount + 1; i <= mames.Length; i++)
            {
                mames[i].Reset();
                softNEnd[i].Reset();
                softPEnd[i].Reset();
                axisTypes[i].SetValue(AxisTypeDefaultValue);
                velAxisMa[i].Reset();
                redVelAxc[i].Reset();
                redAccAxc[i].Reset();
                redAccOv[i].Reset();
                redAccEmx[i].SetValue(RedAccEmxDefaultValue);
                velAxJus[i].Reset();
                emtMax[i].Reset();
                apoDisPtp[i].Reset();
                inPosMa[i].Reset();
                // The gear ratio goes back to N = 0 over D = 1, so the denominator is never left
                // at zero by a reset.
                ratMotAx[i].SetValue("D", 1);
                ratMotAx[i].SetValue("N", 0);
            }

            // Both root frames are reset here; SetRootFrames later fills at most one of them
            // fully.
            robRoot.Reset();
            erSysRoot.Reset();
            ResetBrakeMode();
            ResetAsynT1Fast();
        }

        /// <summary>
        /// Checks each axis's soft end switches at MadaLevel.Joint and returns one child result per
        /// axis. An endless axis skips all three limit tests, and a missing value ends that axis's
        /// check early.
        /// </summary>
        private IPlausibilityCheckResult CheckSoftEnd()
        {
            var result = new PlausibilityCheckResult();
            var code = MadaLevel.Joint;
            foreach (var kinematicNodeWrapper in axisList.SelectMany(c => c))
            {
                var softPEnd = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(code, "SoftPEnd");
                var softNEnd = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(code, "SoftNEnd");
                var res = new PlausibilityCheckResult()
                {
                    ResultName = "SoftEnd" + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
                };
                // With either value missing the axis gets only the missing-switch error and the
                // remaining tests are skipped.
                if (softNEnd == null || softPEnd == null)
                {
                    res.HasUnresolvedErrors = true;
                    res.SetMessage("MissingSoftEndSwitch", kinematicNodeWrapper.KinematicNode.DisplayName,
                        kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName);
                    result.Add(res);
                    continue;
                }

                var softNend = Convert.ToDouble(softNEnd.ParameterValue);
                var softPend = Convert.ToDouble(softPEnd.ParameterValue);
                // Equal limits are rejected for non-endless axes, e.g. -90 and -90.
                if (kinematicNodeWrapper.KinematicNode.Joint.AxisType != AxisTypeEnum.Endless && softNend == softPend)
                {
                    res.HasUnresolvedErrors = true;
                    res.SetMessage("IdenticalSoftEndSwitch", kinematicNodeWrapper.KinematicNode.DisplayName,
                        kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName);
                }
                else if (kinematicNodeWrapper.KinematicNode.Joint.AxisType != AxisTypeEnum.Endless &&
                         softNend > softPend)
                {
                    res.HasUnresolvedErrors = true;
                    res.SetMessage("SoftEndSwitchMissmatch", kinematicNodeWrapper.KinematicNode.DisplayName,
                        kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName);
                }
                else if (kinematicNodeWrapper.KinematicNode.Joint.AxisType ==
                         AxisTypeEnum.Rotational)
                {
                    if (softNend < MinRotEndSwitch || softNend > MaxRotEndSwitch ||
                        softPend < MinRotEndSwitch || softPend > MaxRotEndSwitch)
                    {
                        res.HasUnresolvedErrors = true;
                        res.SetMessage("SoftEndSwitchRotLimitExceeded", kinematicNodeWrapper.KinematicNode.DisplayName,
                            kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName, MinRotEndSwitch,
                            MaxRotEndSwitch);
                    }
                }

                // The success message is set only when the result reports no errors.
                if (!res.HasErrors)
                {
                    res.SetMessage("SoftEndSwitchCheckSuccessfull", kinematicNodeWrapper.KinematicNode.DisplayName,
                        kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName);
                }

                // The converted doubles are written back into the parameters even when an error
                // was found, so a string value is stored as a number afterwards.
                softNEnd.ParameterValue = softNend;
                softPEnd.ParameterValue = softPend;
                result.Add(res);
            }

            return result;
        }

        private void ResetAsynT1Fast()
        {
            // The flag is set to 0 and marked for output as a definition.
            asyncT1Fast.SetValue(0);
            asyncT1Fast.OutputStyle = OutputStyle.Definition;
        }

        private void ResetBrakeMode()
        {
            brkMode.OutputStyle = OutputStyle.Definition;
            // Keeps bits 0 to 2 of the current value; Build may add the asynchronous bit again
            // afterwards.
            brkMode.NumericValue = ((int)brkMode.NumericValue) & BrkModeResetBitMask;
            // $BRK_DEL_EX is always set to 200 on reset.
            DatFile.GetVariable<KrlIntegerClass>("$BRK_DEL_EX").NumericValue = 200;
        }

        /// <summary>
        /// Writes all per-axis entries for one wrapper; every slot index except $INC_EXTAX is
        /// AxisIndex plus the robot's axis count, e.g. AxisIndex 1 with 6 robot axes writes slot 7.
        /// </summary>
        private void GenerateEntriesForAxis(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            GenerateTransformationCode(kinematicNodeWrapper);
            SetAxisType(kinematicNodeWrapper);
            SetMames(kinematicNodeWrapper);
            SetRatMotAx(kinematicNodeWrapper);
            SetVelAxisMa(kinematicNodeWrapper);
            SetRedVelAxc(kinematicNodeWrapper);
            SetRedAccAxc(kinematicNodeWrapper);
            SetRedAccOv(kinematicNodeWrapper);
            SetRedAccEmx(kinematicNodeWrapper);
            SetVelAxJus(kinematicNodeWrapper);
            SetLEmtMax(kinematicNodeWrapper);
            SetApoDisPtp(kinematicNodeWrapper);
            SetJerkMa(kinematicNodeWrapper);
            SetInPosMa(kinematicNodeWrapper);
            SetAxisDir(kinematicNodeWrapper);
            SetIncExtAx(kinematicNodeWrapper);
            SetAxisJerk(kinematicNodeWrapper);
            SetSoftwareEndSwitch(kinematicNodeWrapper);
        }

        /// <summary>
        /// Copies SoftPEnd and SoftNEnd from the joint's machine data into the end switch arrays; a
        /// missing value is logged and leaves the slot as it was.
        /// </summary>
        private void SetSoftwareEndSwitch(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // Endless axes keep whatever soft end values the file already holds.
            if (kinematicNodeWrapper.KinematicNode.Joint.AxisType == AxisTypeEnum.Endless)
            {
                // keep it as defined
                return;
            }

            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "SoftPEnd");
            if (parameter != null)
            {
                softPEnd[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "SoftPEnd",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }

            parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "SoftNEnd");
            if (parameter != null)
            {
                softNEnd[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "SoftNEnd",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies AxisJerk into $AXIS_JERK at the shifted slot; this array is not among those reset
        /// in ResetValues.
        /// </summary>
        private void SetAxisJerk(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "AxisJerk");
            if (parameter != null)
            {
                axisJerk[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "AxisJerk",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Unlike the other arrays, $INC_EXTAX is indexed by AxisIndex alone, so the first external
        /// axis writes slot 1 whatever the robot's axis count.
        /// </summary>
        private void SetIncExtAx(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "IncExtAx");
            if (parameter != null)
            {
                incExtAx[kinematicNodeWrapper.AxisIndex].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "IncExtAx",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Maps the boolean AxisDir parameter to the direction codes 1 (true) and -1 (false).
        /// </summary>
        private void SetAxisDir(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "AxisDir");
            if (parameter != null)
            {
                // Convert.ToBoolean accepts booleans and the strings "True" or "False"; other
                // strings throw a FormatException.
                if (Convert.ToBoolean(parameter.ParameterValue))
                {
                    axisDir[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(1);
                }
                else
                {
                    axisDir[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(-1);
                }
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "AxisDir",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies InPosMa into $IN_POS_MA at the shifted slot or logs it as missing.
        /// </summary>
        private void SetInPosMa(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "InPosMa");
            if (parameter != null)
            {
                inPosMa[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "InPosMa",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Writes JerkMa into one E member of $JERK_MA.AX, choosing the member from the shifted
        /// slot: with 6 robot axes, AxisIndex 2 gives slot 8 and sets E2.
        /// </summary>
        private void SetJerkMa(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "JerkMa");
            // Only slots 7 to 12 map to E1 to E6; any other slot number is passed over without a
            // message.
            int index = kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount;
            if (parameter != null && jerkMaAx != null)
            {
                double value;
                // The parse result is ignored, so a value that does not parse is written as 0.
                double.TryParse(parameter.ParameterValue.ToString(), out value);
                if (index == 7)
                {
                    jerkMaAx.E1 = value;
                }

                if (index == 8)
                {
                    jerkMaAx.E2 = value;
                }

                if (index == 9)
                {
                    jerkMaAx.E3 = value;
                }

                if (index == 10)
                {
                    jerkMaAx.E4 = value;
                }

                if (index == 11)
                {
                    jerkMaAx.E5 = value;
                }

                if (index == 12)
                {
                    jerkMaAx.E6 = value;
                }
            }
            else
            {
                // The same not-found message is logged when the parameter is present but
                // $JERK_MA.AX could not be bound.
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "JerkMa",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies ApoDisPtp into $APO_DIS_PTP at the shifted slot or logs it as missing.
        /// </summary>
        private void SetApoDisPtp(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "ApoDisPtp");
            if (parameter != null)
            {
                apoDisPtp[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "ApoDisPtp",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies LEmtMax into $L_EMT_MAX at the shifted slot or logs it as missing.
        /// </summary>
        private void SetLEmtMax(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "LEmtMax");
            if (parameter != null)
            {
                emtMax[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "LEmtMax",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies VelAxJus into $VEL_AX_JUS at the shifted slot or logs it as missing.
        /// </summary>
        private void SetVelAxJus(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "VelAxJus");
            if (parameter != null)
            {
                velAxJus[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "VelAxJus",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// A found RedAccEmx replaces the default of 100 set during reset.
        /// </summary>
        private void SetRedAccEmx(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "RedAccEmx");
            if (parameter != null)
            {
                redAccEmx[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "RedAccEmx",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies RedAccOv into $RED_ACC_OV at the shifted slot or logs it as missing.
        /// </summary>
        private void SetRedAccOv(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "RedAccOv");
            if (parameter != null)
            {
                redAccOv[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "RedAccOv",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies RedAccAxc into $RED_ACC_AXC at the shifted slot or logs it as missing.
        /// </summary>
        private void SetRedAccAxc(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "RedAccAxc");
            if (parameter != null)
            {
                redAccAxc[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "RedAccAxc",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies RedVelAxc into $RED_VEL_AXC at the shifted slot or logs it as missing.
        /// </summary>
        private void SetRedVelAxc(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "RedVelAxc");
            if (parameter != null)
            {
                redVelAxc[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "RedVelAxc",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Copies VelAxisMa into $VEL_AXIS_MA at the shifted slot or logs it as missing.
        /// </summary>
        private void SetVelAxisMa(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "VelAxisMa");
            if (parameter != null)
            {
                velAxisMa[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "$VEL_AXIS_MA",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// Reads the gear ratio as a string "numerator/denominator", e.g. "3/1" stores N = 3 and D
        /// = 1 in the shifted $RAT_MOT_AX slot.
        /// </summary>
        private void SetRatMotAx(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "RatMotAx");
            if (parameter != null)
            {
                var result = ((string)parameter.ParameterValue).Split('/');
                // Anything other than exactly one slash, e.g. "3" or "3/1/2", is logged as info
                // and the slot keeps its earlier ratio.
                if (result.Length != 2)
                {
                    Logger.AddInfo(MadaConfigErrors.VariableReadError.ToString(), "RatMotAx", kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName, kinematicNodeWrapper.KinematicNode.DisplayName);
                    return;
                }

                // A part that does not parse as an integer becomes 0 because the TryParse results
                // are ignored.
                int numerator;
                int.TryParse(result[0], out numerator);
                int denominator;
                int.TryParse(result[1], out denominator);
                ((KrlIntegerClass)ratMotAx[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount]["N"]).SetValue(numerator);
                ((KrlIntegerClass)ratMotAx[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount]["D"]).SetValue(denominator);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "RatMotAx",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        private void SetAxisType(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // Prismatic, rotational and endless joints get the codes 1, 3 and 5; any other axis
            // type leaves the slot unchanged.
            switch (kinematicNodeWrapper.KinematicNode.Joint.AxisType)
            {
                case AxisTypeEnum.Prismatic:
                    axisTypes[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(1);
                    break;
                case AxisTypeEnum.Rotational:
                    axisTypes[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(3);
                    break;
                case AxisTypeEnum.Endless:
                    axisTypes[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(5);
                    break;
            }
        }

        /// <summary>
        /// Copies Mames into $MAMES at the shifted slot or logs it as missing.
        /// </summary>
        private void SetMames(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            var parameter = kinematicNodeWrapper.MadaParameterProvider.GetMadaByName(kinematicNodeWrapper.KinematicNode.Joint.MachineData, "Mames");
            if (parameter != null)
            {
                mames[kinematicNodeWrapper.AxisIndex + robotInformationProvider.AxesCount].SetValue(parameter.ParameterValue);
            }
            else
            {
                Logger.AddError(MadaConfigErrors.MadaParameterNotFound.ToString(), "Mames",
                    kinematicNodeWrapper.KinematicNode.KinematicMachine.DisplayName,
                    kinematicNodeWrapper.KinematicNode.DisplayName);
            }
        }

        /// <summary>
        /// For axes of a base or rob-root kinematic, writes the axis offset into that kinematic's
        /// ET frame and links its TR_A entry to the external axis number.
        /// </summary>
        private void GenerateTransformationCode(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            if (kinematicRelationsResolver.IsBaseKinematic(robot, kinematicNodeWrapper.KinematicNode.KinematicMachine) || kinematicRelationsResolver.IsRobRootKinematic(robot, kinematicNodeWrapper.KinematicNode.KinematicMachine))
            {
                // The ET number is the machine's position in extKinSequence plus one, matching the
                // numbers given out in GenerateKinematicMachines.
                var machineIndex = extKinSequence.IndexOf(kinematicNodeWrapper.KinematicNode.KinematicMachine) + 1;
                var exKinFrame = new KrlFrameClass();
                // Internal axis 1 writes TA1KR, 2 writes TA2A1 and 3 writes TA3A2; for any other
                // value the offsets go to the KrlFrameClass created just above rather than to a
                // frame fetched from DatFile.
                switch (kinematicNodeWrapper.InternalAxisIndex)
                {
                    case 1:
                        exKinFrame = DatFile.GetVariable<KrlFrameClass>("$ET" + machineIndex + "_TA1KR");
                        break;
                    case 2:
                        exKinFrame = DatFile.GetVariable<KrlFrameClass>("$ET" + machineIndex + "_TA2A1");
                        break;
                    case 3:
                        exKinFrame = DatFile.GetVariable<KrlFrameClass>("$ET" + machineIndex + "_TA3A2");
                        break;
                }

                // Only the first geometric state of the node is used as the frame offset.
                exKinFrame.X = kinematicNodeWrapper.KinematicNode.GeometricStates[0].Offset.X;
                exKinFrame.Y = kinematicNodeWrapper.KinematicNode.GeometricStates[0].Offset.Y;
                exKinFrame.Z = kinematicNodeWrapper.KinematicNode.GeometricStates[0].Offset.Z;
                exKinFrame.A = kinematicNodeWrapper.KinematicNode.GeometricStates[0].Offset.A;
                exKinFrame.B = kinematicNodeWrapper.KinematicNode.GeometricStates[0].Offset.B;
                exKinFrame.C = kinematicNodeWrapper.KinematicNode.GeometricStates[0].Offset.C;
                var exKinAngX = DatFile.GetVariable<KrlStructClass>("$ET" + machineIndex + "_AX");
                var exKinAngle = (KrlEnumerationClass)exKinAngX.StructInternals["TR_A" + kinematicNodeWrapper.InternalAxisIndex];
                // Links the machine's internal axis to the external axis, e.g. internal axis 2
                // with AxisIndex 3 sets $ET1_AX.TR_A2 to E3 for ET1.
                exKinAngle.Value = exKinAngle["E" + kinematicNodeWrapper.AxisIndex];
            }
        }

        /// <summary>
        /// Writes the name, the type and the flange and measurement pin frames for the machine at
        /// the given ET index.
        /// </summary>
        private void GenerateEntriesForMachine(IKinematicMachine machine, int machineIndex)
        {
            SetKinematicName(machine, machineIndex);
            SetKinematicType(machine, machineIndex);
            WriteFlangeAndMeasurementPin(machine, machineIndex);
        }

        /// <summary>
        /// A rob-root kinematic gets ERSYS; each base kinematic takes the next letter from
        /// GetNextExKinString, so their order in extKinSequence decides the letters.
        /// </summary>
        private void SetKinematicType(IKinematicMachine machine, int externalKinIndex)
        {
            var exKinType = (KrlEnumerationClass)externalKin.StructInternals["ET" + externalKinIndex];
            if (kinematicRelationsResolver.IsRobRootKinematic(robot, machine))
            {
                exKinType.Value = exKinType["ERSYS"];
            }
            else if (kinematicRelationsResolver.IsBaseKinematic(robot, machine))
            {
                exKinType.Value = exKinType[GetNextExKinString()];
            }
            else
            {
                exKinType.Value = exKinType["NONE"];
            }
        }

        /// <summary>
        /// Takes the first active device that is a kinematic machine of type Robot; if none
        /// matches, robot keeps its earlier value.
        /// </summary>
        private void GetRobot()
        {
            foreach (var device in DeviceController.ActiveDevices)
            {
                if (device is IKinematicMachine &&
                    ((IKinematicMachine)device).KinematikType == KinematicTypeEnum.Robot)
                {
                    robot = device as IKinematicMachine;
                    break;
                }
            }
        }

        /// <summary>
        /// Names longer than 20 characters are cut to their first 20; shorter names are written
        /// unchanged.
        /// </summary>
        private void SetKinematicName(IKinematicMachine machine, int externalKinIndex)
        {
            DatFile.SetVariable("$ET" + externalKinIndex + "_NAME", machine.DisplayName.Length <= 20 ? machine.DisplayName : machine.DisplayName.Substring(0, 20));
        }

        /// <summary>
        /// Hands out EASYS to EFSYS in order, one per call, and then returns NONE once all six have
        /// been used. The state is kept in a field that Build resets, so each build starts again
        /// at EASYS.
        /// </summary>
        private string GetNextExKinString()
        {
            if (string.IsNullOrEmpty(nextExKinEnum))
            {
                return nextExKinEnum = "EASYS";
            }

            if (nextExKinEnum == "EASYS")
            {
                return nextExKinEnum = "EBSYS";
            }

            if (nextExKinEnum == "EBSYS")
            {
                return nextExKinEnum = "ECSYS";
            }

            if (nextExKinEnum == "ECSYS")
            {
                return nextExKinEnum = "EDSYS";
            }

            if (nextExKinEnum == "EDSYS")
            {
                return nextExKinEnum = "EESYS";
            }

            if (nextExKinEnum == "EESYS")
            {
                return nextExKinEnum = "EFSYS";
            }

            return "NONE";
        }

        /// <summary>
        /// Only a machine with exactly one end node gets frames. Each frame whose name contains
        /// flange or flansch (any case) goes to TFLA3, and each containing measure or messpin goes
        /// to TPINFL.
        /// </summary>
        private void WriteFlangeAndMeasurementPin(IKinematicMachine machine, int externalKinIndex)
        {
            var endNodes = machine.GetEndNodes();
            var robRootKinematics = robotInformationProvider.KinematicMachine.GetFirstKinematicBetweenWorldAnd();
            if (endNodes.Count == 1)
            {
                foreach (var frame in endNodes[0].GeometricFrames)
                {
                    // A frame matching both name patterns fills both variables, and a later
                    // matching frame overwrites an earlier one.
                    if (frame.DisplayName.ToLowerInvariant().Contains("flange") ||
                        frame.DisplayName.ToLowerInvariant().Contains("flansch"))
                    {
                        var flange = DatFile.GetVariable<KrlFrameClass>("$ET" + externalKinIndex + "_TFLA3");
                        // Each frame is written only when DatFile returns a variable for the ET
                        // index.
                        if (flange != null)
                        {
                            flange.X = frame.Offset.X;
                            flange.Y = frame.Offset.Y;
                            flange.Z = frame.Offset.Z;
                            flange.A = frame.Offset.A;
                            flange.B = frame.Offset.B;
                            flange.C = frame.Offset.C;
                        }
                    }

                    if (frame.DisplayName.ToLowerInvariant().Contains("measure") ||
                        frame.DisplayName.ToLowerInvariant().Contains("messpin"))
                    {
                        var messpin = DatFile.GetVariable<KrlFrameClass>("$ET" + externalKinIndex + "_TPINFL");
                        if (messpin != null)
                        {
                            messpin.X = frame.Offset.X;
                            messpin.Y = frame.Offset.Y;
                            messpin.Z = frame.Offset.Z;
                            messpin.A = frame.Offset.A;
                            messpin.B = frame.Offset.B;
                            messpin.C = frame.Offset.C;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A robot without a kinematic between it and the world gets its own first offset as
        /// $ROBROOT. Otherwise $ERSYSROOT gets the mounting kinematic's first offset and $ROBROOT
        /// only the robot's C rotation.
        /// </summary>
        private void SetRootFrames()
        {
            var robotIsMounted = robotInformationProvider.KinematicMachine.GetFirstKinematicBetweenWorldAnd();
            if (robotIsMounted == null)
            {
                robRoot.SetValues(robotInformationProvider.KinematicMachine.GeometricStates[0].Offset.ToArray());
                return;
            }

            erSysRoot.SetValues(robotIsMounted.GeometricStates[0].Offset.ToArray());
            // Here only C is written, so $ROBROOT's other components stay at the values left by
            // the reset.
            robRoot.C = robot.GeometricStates[0].Offset.C;
        }
    }
}
