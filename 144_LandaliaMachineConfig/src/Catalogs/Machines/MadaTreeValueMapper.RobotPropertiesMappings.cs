/*
 * Fills the mapper's registration table so that each RobotProperties value, plus two
 * MachineCommonProperties values, is paired with an integer and a delegate that produces it. Most
 * delegates read one named entry through FromMachineDat, using the target type as the generic
 * argument. Others call helper methods, MachineDat query methods or the robcor data, or they copy
 * optional files from madaFiles into filesCatalog. Each delegate is a lambda or a method group, so
 * nothing is read while the registration method runs; a source is touched only when Mappings later
 * invokes that delegate. The state shared by all entries is the Mappings table, MachineDat,
 * madaFiles and filesCatalog.
 */
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Files;
using Landalia.Logging;

namespace Landalia.MachineConfig.Catalogs.Machines
{
	public partial class MadaTreeValueMapper : ValueMapperBase
	{
		/// <summary>
		/// Only adds entries to Mappings and reads no data itself. Every RobotProperties
		/// registration here uses a different integer, but 15 and 16 are used again at the end
		/// under MachineCommonProperties, so a number is distinct only within one target type in
		/// this method.
		/// </summary>
		private void RegisterRobotPropertiesMappings()
		{
			// Most lambdas ignore the IProcessorContext argument c. The value comes from the keyed
			// entry alone, and the type argument given to FromMachineDat matches the second
			// generic argument of the registration, so the delegate returns exactly the registered
			// value type.
			Mappings.RegisterComplete<RobotProperties, Cp>(12, (IProcessorContext c) => FromMachineDat<Cp>("$ACC_MA"));
			// GetSingulPos is called with indices 0, 1 and 2. Each result is bound to its own
			// number, 62, 63 or 64, so changing an index moves the value to a different entry.
			Mappings.RegisterComplete<RobotProperties, int>(62, (IProcessorContext c) => GetSingulPos(0));
			Mappings.RegisterComplete<RobotProperties, int>(63, (IProcessorContext c) => GetSingulPos(1));
			Mappings.RegisterComplete<RobotProperties, int>(64, (IProcessorContext c) => GetSingulPos(2));
			Mappings.RegisterComplete<RobotProperties, A4Parallel>(59, (IProcessorContext c) => FromMachineDat<A4Parallel>("$A4PAR"));
			Mappings.RegisterComplete<RobotProperties, WristAxisModelType>(61, (IProcessorContext c) => FromMachineDat<WristAxisModelType>("$WRIST_AXIS"));
			// The second argument is a factory, not a value: () => 500.0 is handed to
			// GetMaximumJerkPathAcceleration, which decides whether to call it. The registered
			// type is double?, so the result may also be null.
			Mappings.RegisterComplete<RobotProperties, double?>(14, (IProcessorContext c) => MachineDat.GetMaximumJerkPathAcceleration(() => 500.0));
			Mappings.RegisterComplete<RobotProperties, AccCar>(47, (IProcessorContext c) => FromMachineDat<AccCar>("$ACC_CAR_LIMIT"));
			Mappings.RegisterComplete<RobotProperties, bool>(48, (IProcessorContext c) => FromMachineDat<bool>("$ACC_CAR_STOP"));
			Mappings.RegisterComplete<RobotProperties, Frame>(46, (IProcessorContext c) => FromMachineDat<Frame>("$ACC_CAR_TOOL"));
			Mappings.RegisterComplete<RobotProperties, Cp>(50, (IProcessorContext c) => FromMachineDat<Cp>("$ACC_OV"));
			Mappings.RegisterComplete<RobotProperties, int>(2, (IProcessorContext c) => FromMachineDat<int>("$ACTIVE_KAR_MASK"));
			Mappings.RegisterComplete<RobotProperties, KinematicClass>(10, (IProcessorContext c) => FromMachineDat<KinematicClass>("$KINCLASS"));
			Mappings.RegisterComplete<RobotProperties, DHart>(36, (IProcessorContext c) => FromMachineDat<DHart>("$DH_4"));
			Mappings.RegisterComplete<RobotProperties, DHart>(37, (IProcessorContext c) => FromMachineDat<DHart>("$DH_5"));
			Mappings.RegisterComplete<RobotProperties, MainAxisModelType>(60, (IProcessorContext c) => FromMachineDat<MainAxisModelType>("$MAIN_AXIS"));
			Mappings.RegisterComplete<RobotProperties, string>(1, (IProcessorContext c) => FromMachineDat<string>("$TRAFONAME"));
			Mappings.RegisterComplete<RobotProperties, int?>(20, (IProcessorContext c) => FromMachineDat<int?>("$BRK_MODE"));
			// Unlike its neighbours 20 and 22, which read their keys directly, entry 21 is
			// produced by the GetBrakeDelPro helper.
			Mappings.RegisterComplete<RobotProperties, int?>(21, (IProcessorContext c) => GetBrakeDelPro());
			Mappings.RegisterComplete<RobotProperties, int?>(22, (IProcessorContext c) => FromMachineDat<int?>("$BRK_DEL_COM"));
			Mappings.RegisterComplete<RobotProperties, double>(40, (IProcessorContext c) => FromMachineDat<double>("$COOLDOWN_TIME"));
			// GetLoadData yields a FileReference rather than a parsed value, so this entry refers
			// to a file and does not hold load numbers.
			Mappings.RegisterComplete<RobotProperties, FileReference>(72, (IProcessorContext c) => GetLoadData());
			// The axis order comes from a MachineDat query method, not from a single keyed read,
			// and is registered as IList<int>.
			Mappings.RegisterComplete<RobotProperties, IList<int>>(65, (IProcessorContext c) => MachineDat.GetAxisSequence());
			Mappings.RegisterComplete<RobotProperties, int>(18, (IProcessorContext c) => FromMachineDat<int>("$DEF_FLT_CP"));
			Mappings.RegisterComplete<RobotProperties, bool>(23, (IProcessorContext c) => FromMachineDat<bool>("$GEARTORQ_MON"));
			Mappings.RegisterComplete<RobotProperties, int>(56, (IProcessorContext c) => FromMachineDat<int>("$EMSTOP_TIME"));
			Mappings.RegisterComplete<RobotProperties, double?>(26, (IProcessorContext c) => FromMachineDat<double?>("$DIS_WRP1"));
			Mappings.RegisterComplete<RobotProperties, double?>(27, (IProcessorContext c) => FromMachineDat<double?>("$DIS_WRP2"));
			Mappings.RegisterComplete<RobotProperties, int>(19, (IProcessorContext c) => FromMachineDat<int>("$DEF_OV_JOG"));
			Mappings.RegisterComplete<RobotProperties, int>(17, (IProcessorContext c) => FromMachineDat<int>("$DEF_FLT_PTP"));
			Mappings.RegisterComplete<RobotProperties, int>(51, (IProcessorContext c) => FromMachineDat<int>("$ILLEGAL_SPEED"));
			Mappings.RegisterComplete<RobotProperties, bool>(52, (IProcessorContext c) => FromMachineDat<bool>("$MONITOR_ILLEGAL_SPEED"));
			Mappings.RegisterComplete<RobotProperties, int>(53, (IProcessorContext c) => FromMachineDat<int>("$IN_STILL_MA"));
			Mappings.RegisterComplete<RobotProperties, int?>(54, (IProcessorContext c) => FromMachineDat<int?>("$VEL_ENC_CO"));
			Mappings.RegisterComplete<RobotProperties, int?>(55, (IProcessorContext c) => FromMachineDat<int?>("$TL_COM_VAL"));
			Mappings.RegisterComplete<RobotProperties, double?>(3, (IProcessorContext c) => FromMachineDat<double?>("$RED_VEL_CPC"));
			Mappings.RegisterComplete<RobotProperties, double?>(11, (IProcessorContext c) => FromMachineDat<double?>("$RED_ACC_CPC"));
			Mappings.RegisterComplete<RobotProperties, int?>(24, (IProcessorContext c) => FromMachineDat<int?>("$ACC_ACT_MA"));
			Mappings.RegisterComplete<RobotProperties, int?>(25, (IProcessorContext c) => FromMachineDat<int?>("$VEL_ACT_MA"));
			Mappings.RegisterComplete<RobotProperties, int>(4, (IProcessorContext c) => FromMachineDat<int>("$TECH_MAX"));
			Mappings.RegisterComplete<RobotProperties, double>(5, (IProcessorContext c) => FromMachineDat<double>("$VEL_CP_T1"));
			Mappings.RegisterComplete<RobotProperties, double>(6, (IProcessorContext c) => FromMachineDat<double>("$SPEED_LIMIT_TEACH_MODE"));
			Mappings.RegisterComplete<RobotProperties, double?>(7, (IProcessorContext c) => FromMachineDat<double?>("$RED_JUS_UEB"));
			Mappings.RegisterComplete<RobotProperties, int>(8, (IProcessorContext c) => FromMachineDat<int>("$RED_ACC_DYN"));
			Mappings.RegisterComplete<RobotProperties, IndividualMames>(9, (IProcessorContext c) => FromMachineDat<IndividualMames>("$INDIVIDUAL_MAMES"));
			Mappings.RegisterComplete<RobotProperties, Cp>(13, (IProcessorContext c) => FromMachineDat<Cp>("$VEL_MA"));
			// Same pattern as entry 14, but the factory passed to the orientation query returns
			// 50000.0 instead of 500.0.
			Mappings.RegisterComplete<RobotProperties, double?>(15, (IProcessorContext c) => MachineDat.GetMaximumJerkOrientationAcceleration(() => 50000.0));
			Mappings.RegisterComplete<RobotProperties, int>(16, (IProcessorContext c) => FromMachineDat<int>("$RED_T1"));
			Mappings.RegisterComplete<RobotProperties, int>(28, (IProcessorContext c) => FromMachineDat<int>("$ORI_CHECK"));
			Mappings.RegisterComplete<RobotProperties, Frame>(29, (IProcessorContext c) => FromMachineDat<Frame>("$TIRORO"));
			Mappings.RegisterComplete<RobotProperties, Frame>(30, (IProcessorContext c) => FromMachineDat<Frame>("$TX3P3"));
			Mappings.RegisterComplete<RobotProperties, Frame>(31, (IProcessorContext c) => FromMachineDat<Frame>("$TFLWP"));
			Mappings.RegisterComplete<RobotProperties, double>(32, (IProcessorContext c) => FromMachineDat<double>("$IN_POS_CAR"));
			Mappings.RegisterComplete<RobotProperties, double>(33, (IProcessorContext c) => FromMachineDat<double>("$IN_POS_ORI"));
			Mappings.RegisterComplete<RobotProperties, double>(34, (IProcessorContext c) => FromMachineDat<double>("$LENGTH_A"));
			Mappings.RegisterComplete<RobotProperties, double>(35, (IProcessorContext c) => FromMachineDat<double>("$LENGTH_B"));
			Mappings.RegisterComplete<RobotProperties, double>(38, (IProcessorContext c) => FromMachineDat<double>("$WARMUP_TIME"));
			Mappings.RegisterComplete<RobotProperties, bool>(39, (IProcessorContext c) => FromMachineDat<bool>("$WARMUP_RED_VEL"));
			Mappings.RegisterComplete<RobotProperties, double>(41, (IProcessorContext c) => FromMachineDat<double>("$WARMUP_SLEW_RATE"));
			Mappings.RegisterComplete<RobotProperties, int>(42, (IProcessorContext c) => FromMachineDat<int>("$WARMUP_CURR_LIMIT"));
			Mappings.RegisterComplete<RobotProperties, int>(43, (IProcessorContext c) => FromMachineDat<int>("$WARMUP_MIN_FAC"));
			Mappings.RegisterComplete<RobotProperties, int>(44, (IProcessorContext c) => FromMachineDat<int>("$ST_TOL_TIME"));
			Mappings.RegisterComplete<RobotProperties, double?>(45, (IProcessorContext c) => FromMachineDat<double?>("$TC_SYM"));
			Mappings.RegisterComplete<RobotProperties, int>(49, (IProcessorContext c) => FromMachineDat<int>("$TM_CON_VEL"));
			Mappings.RegisterComplete<RobotProperties, double?>(57, (IProcessorContext c) => FromMachineDat<double?>("$SR_TIME_N"));
			// This is the only entry in the method that checks Contains before reading; when
			// "$SR_MAX_TOOL" is absent, the delegate returns null instead of calling GetValue.
			Mappings.RegisterComplete<RobotProperties, MaxTool>(58, (IProcessorContext c) => MachineDat.Contains("$SR_MAX_TOOL") ? MachineDat.GetValue<MaxTool>("$SR_MAX_TOOL") : null);
			Mappings.RegisterComplete<RobotProperties, FileReference>(70, (IProcessorContext c) => GetMotionDriverIni());
			Mappings.RegisterComplete<RobotProperties, FileReference>(71, (IProcessorContext c) => GetMdlCtlDataDrvIni());
			// The workspaces come back as an IEnumerable from a MachineDat method. How it is
			// evaluated depends on that method, so the sequence is registered exactly as returned.
			Mappings.RegisterComplete<RobotProperties, IEnumerable<AxesWorkspace>>(66, (IProcessorContext c) => MachineDat.GetAxesWorkspaces());
			// Entries 68 and 67 both use the robcor data: GetRobcorDat registers a file reference,
			// and FromRobcorDat reads "$CONTROL_PARAMETER" from that source rather than from
			// MachineDat.
			Mappings.RegisterComplete<RobotProperties, FileReference>(68, (IProcessorContext c) => GetRobcorDat());
			Mappings.RegisterComplete<RobotProperties, FileReference>(69, (IProcessorContext c) => GetCtrlGainTab());
			Mappings.RegisterComplete<RobotProperties, ControlParameter>(67, (IProcessorContext c) => FromRobcorDat<ControlParameter>("$CONTROL_PARAMETER"));
			// Register takes no value type argument, unlike RegisterComplete, so CreateEkoData and
			// ReadMotionModes (entry 75) are bound without a declared result type.
			Mappings.Register<RobotProperties>(74, (IProcessorContext c) => CreateEkoData());
			Mappings.Register<RobotProperties>(75, (IProcessorContext c) => ReadMotionModes());
			// Entries 76, 77 and 83 pass method groups instead of lambdas. These methods receive
			// the IProcessorContext themselves, and they are still invoked only when the mapping
			// is evaluated.
			Mappings.RegisterComplete<RobotProperties, CounterbalancingType?>(76, CreateCounterbalancingType);
			Mappings.RegisterComplete<RobotProperties, LoadData>(77, GetDefaultFlangeLoadData);
			Mappings.RegisterComplete<RobotProperties, LoadData>(83, GetStaticRigidBody);
			Mappings.RegisterComplete<RobotProperties, FileReference>(78, (IProcessorContext c) => GetStiffTab());
			Mappings.RegisterComplete<RobotProperties, FileReference>(79, (IProcessorContext c) => GetDampTab());
			// The four command acceleration queries (84 to 87) get factories that return null, so
			// a missing value maps to null rather than to a number as in entries 14 and 15.
			Mappings.RegisterComplete<RobotProperties, double?>(84, (IProcessorContext c) => MachineDat.GetVelocityCommandPathAcceleration(() => null));
			Mappings.RegisterComplete<RobotProperties, double?>(85, (IProcessorContext c) => MachineDat.GetVelocityCommandOrientationAcceleration(() => null));
			Mappings.RegisterComplete<RobotProperties, double?>(86, (IProcessorContext c) => MachineDat.GetAccelerationCommandPathAcceleration(() => null));
			Mappings.RegisterComplete<RobotProperties, double?>(87, (IProcessorContext c) => MachineDat.GetAccelerationCommandOrientationAcceleration(() => null));
			// The file is added only if it exists; otherwise the entry is null. OpenRead is passed
			// as a method group, so the file is not opened here, and filesCatalog.Add receives the
			// opener under the fixed name "EkoData.xml".
			Mappings.RegisterComplete<RobotProperties, FileReference>(88, (IProcessorContext c) => madaFiles.EkoData.File.Exists ? filesCatalog.Add("EkoData.xml", madaFiles.EkoData.File.OpenRead) : null);
			// Entries 89 and 90 use the same pattern as 88: they check Exists on the madaFiles
			// member, then add the file under a fixed catalog name with a deferred OpenRead, or
			// return null if the file is missing.
			Mappings.RegisterComplete<RobotProperties, FileReference>(89, (IProcessorContext c) => madaFiles.RobotStructureMonitoring.Exists ? filesCatalog.Add("RobotStructureMonitoring.xml", madaFiles.RobotStructureMonitoring.OpenRead) : null);
			Mappings.RegisterComplete<RobotProperties, FileReference>(90, (IProcessorContext c) => madaFiles.ModelIntegratedController.Exists ? filesCatalog.Add("MICMada.json", madaFiles.ModelIntegratedController.OpenRead) : null);
			// The last two registrations target MachineCommonProperties rather than
			// RobotProperties. Numbers 16 and 15 here are separate from the RobotProperties
			// entries with the same numbers, which are $RED_T1 and the orientation jerk value.
			Mappings.RegisterComplete<MachineCommonProperties, FileReference>(16, (IProcessorContext c) => madaFiles.SafeMadaBusTopology.Exists ? filesCatalog.Add("SafeMaDaBusTopology.xml", madaFiles.SafeMadaBusTopology.OpenRead) : null);
			Mappings.RegisterComplete<MachineCommonProperties, FileReference>(15, (IProcessorContext c) => madaFiles.SafeMadaKinematics.Exists ? filesCatalog.Add("SafeMaDaKinematics.xml", madaFiles.SafeMadaKinematics.OpenRead) : null);
		}
	}
}
