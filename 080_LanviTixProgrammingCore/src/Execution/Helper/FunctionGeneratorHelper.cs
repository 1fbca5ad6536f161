using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using LanviTix.ProgrammingCore.Execution.Planning;
using BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator;

namespace LanviTix.ProgrammingCore.Execution.Helper
{
	/// <summary>
	/// Helper class for function generator handling.
	/// </summary>
	[SuppressMessage(
		"StyleCop.CSharp.NamingRules",
		"SA1310:FieldNamesMustNotContainUnderscore",
		Justification = "Keeping original RCS naming.")]
	internal class FunctionGeneratorHelper
	{
		/// <summary>
		/// The associated motion execution.
		/// </summary>
		private readonly LanviTixMotionExecution owner;

		/// <summary>
		/// The weaving information for the spline motion.
		/// </summary>
		private readonly IDictionary<string, RcsSetParamaterInfo> rcsSplineParamaterInfos;

		/// <summary>
		/// The weaving information for the classical motion.
		/// </summary>
		private readonly IDictionary<string, RcsSetParamaterInfo> rcsClassicParamaterInfos;

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionGeneratorHelper"/> class.
		/// </summary>
		/// <param name="owner">The associated Motion Execution.</param>
		public FunctionGeneratorHelper(LanviTixMotionExecution owner)
		{
			this.owner = owner;

			// Both tables stay null for this execution kind. Every public entry point returns
			// early in the same case, so the tables are never read while null.
			if (!owner.IsVcMotionExecution)
			{
				this.rcsSplineParamaterInfos = this
					.InitializeRcsSplineParameterInfos();

				this.rcsClassicParamaterInfos = this
					.InitializeRcsClassicParameterInfos();
			}
		}

		/// <summary>
		/// Initializes the weaving function generators.
		/// </summary>
		/// <param name="parameterSets">The parameter sets to assign.</param>
		public void InitializeFunctionGenerators(
			IEnumerable<IFunctionGeneratorParameterSet> parameterSets)
		{
			// This execution kind has no controller modules to write to, so nothing is sent.
			if (this.owner.IsVcMotionExecution)
			{
				return;
			}

			// All controller writes run synchronously on the owner's dispatcher thread. Invoke
			// blocks until they finish, so any exception from a rejected value reaches the caller.
			this.owner.Dispatcher.Invoke(() =>
			{
				// Sets are sent one after another in the order given. If one value throws, the
				// remaining sets are not sent, and the values already written stay in place.
				foreach (var parameterSet in parameterSets)
				{
					this.SendParameterSetToRcs(parameterSet, false);
				}
			});
		}

		/// <summary>
		/// Updates the changed weaving function generator.
		/// </summary>
		/// <param name="updateReason">The reason for the update.</param>
		/// <param name="parameterSet">The parameter set to assign.</param>
		public void UpdateFunctionGenerators(
			FunctionGeneratorUpdateReason updateReason,
			IFunctionGeneratorParameterSet parameterSet)
		{
			// Same early exit as in InitializeFunctionGenerators; the tables are null here.
			if (this.owner.IsVcMotionExecution)
			{
				return;
			}

			// A change counts as main-run whenever targets are still executing, even if the reason
			// says otherwise, because the change must then reach the motion that is already
			// running, not only the preplanning.
			var forMainRun = updateReason == FunctionGeneratorUpdateReason
				.MotionAfterParameterSetChange || this.owner.HasExecutingTargets;
			// Runs synchronously on the dispatcher, like the initial load, so a rejected value
			// throws back to the caller.
			this.owner.Dispatcher.Invoke(() =>
			{
				this.SendParameterSetToRcs(parameterSet, forMainRun);
			});
		}

		/// <summary>
		/// Fills the KSS classic function generator information set.
		/// </summary>
		/// <returns>The algorithm information.</returns>
		[SuppressMessage(
			"Style",
			"IDE0037:Use inferred member name",
			Justification = "Declare explicit member names to prevent side-effects.")]
		private IDictionary<string, RcsSetParamaterInfo>
			InitializeRcsClassicParameterInfos()
		{
			// The capacity is only a size hint. Keys are compared ignoring case, so interpreter
			// names match in any casing. Classic codes run from 1001 to 1109 for preplanning. For
			// the main run only MODE and the FCTCTRL entries have codes, from 1110 to 1115.
			// BOUND_COND has no numbers and no action, so it is accepted but never sent.
			return new Dictionary<string, RcsSetParamaterInfo>(
				126,
				StringComparer.InvariantCultureIgnoreCase)
			{
				["MODE"] = new RcsSetParamaterInfo(1001, 1110, this.SetModeValue),
				["CLASS"] = new RcsSetParamaterInfo(1002, null, this.SetClassValue),
				["FCTCTRL.SCALE_IN"] = new RcsSetParamaterInfo(1003, 1111, this.SetDoubleValue),
				["FCTCTRL.SCALE_OUT"] = new RcsSetParamaterInfo(1004, 1112, this.SetDoubleValue),
				["FCTCTRL.OFFSET_IN"] = new RcsSetParamaterInfo(1005, 1113, this.SetDoubleValue),
				["FCTCTRL.OFFSET_OUT"] = new RcsSetParamaterInfo(1006, 1114, this.SetDoubleValue),
				["FCTCTRL.GEOREF"] = new RcsSetParamaterInfo(1007, 1115, this.SetGeoRefValue),
				["FCT.ORDER"] = new RcsSetParamaterInfo(1008, null, this.SetIntValue),
				["FCT.CPNUM"] = new RcsSetParamaterInfo(1009, null, this.SetIntValue),
				["FCT.CPS1.X1"] = new RcsSetParamaterInfo(1010, null, this.SetDoubleValue),
				["FCT.CPS1.Y1"] = new RcsSetParamaterInfo(1011, null, this.SetDoubleValue),
				["FCT.CPS1.X2"] = new RcsSetParamaterInfo(1012, null, this.SetDoubleValue),
				["FCT.CPS1.Y2"] = new RcsSetParamaterInfo(1013, null, this.SetDoubleValue),
				["FCT.CPS1.X3"] = new RcsSetParamaterInfo(1014, null, this.SetDoubleValue),
				["FCT.CPS1.Y3"] = new RcsSetParamaterInfo(1015, null, this.SetDoubleValue),
				["FCT.CPS1.X4"] = new RcsSetParamaterInfo(1016, null, this.SetDoubleValue),
				["FCT.CPS1.Y4"] = new RcsSetParamaterInfo(1017, null, this.SetDoubleValue),
				["FCT.CPS1.X5"] = new RcsSetParamaterInfo(1018, null, this.SetDoubleValue),
				["FCT.CPS1.Y5"] = new RcsSetParamaterInfo(1019, null, this.SetDoubleValue),
				["FCT.CPS1.X6"] = new RcsSetParamaterInfo(1020, null, this.SetDoubleValue),
				["FCT.CPS1.Y6"] = new RcsSetParamaterInfo(1021, null, this.SetDoubleValue),
				["FCT.CPS1.X7"] = new RcsSetParamaterInfo(1022, null, this.SetDoubleValue),
				["FCT.CPS1.Y7"] = new RcsSetParamaterInfo(1023, null, this.SetDoubleValue),
				["FCT.CPS1.X8"] = new RcsSetParamaterInfo(1024, null, this.SetDoubleValue),
				["FCT.CPS1.Y8"] = new RcsSetParamaterInfo(1025, null, this.SetDoubleValue),
				["FCT.CPS1.X9"] = new RcsSetParamaterInfo(1026, null, this.SetDoubleValue),
				["FCT.CPS1.Y9"] = new RcsSetParamaterInfo(1027, null, this.SetDoubleValue),
				["FCT.CPS1.X10"] = new RcsSetParamaterInfo(1028, null, this.SetDoubleValue),
				["FCT.CPS1.Y10"] = new RcsSetParamaterInfo(1029, null, this.SetDoubleValue),
				["FCT.CPS2.X1"] = new RcsSetParamaterInfo(1030, null, this.SetDoubleValue),
				["FCT.CPS2.Y1"] = new RcsSetParamaterInfo(1031, null, this.SetDoubleValue),
				["FCT.CPS2.X2"] = new RcsSetParamaterInfo(1032, null, this.SetDoubleValue),
				["FCT.CPS2.Y2"] = new RcsSetParamaterInfo(1033, null, this.SetDoubleValue),
				["FCT.CPS2.X3"] = new RcsSetParamaterInfo(1034, null, this.SetDoubleValue),
				["FCT.CPS2.Y3"] = new RcsSetParamaterInfo(1035, null, this.SetDoubleValue),
				["FCT.CPS2.X4"] = new RcsSetParamaterInfo(1036, null, this.SetDoubleValue),
				["FCT.CPS2.Y4"] = new RcsSetParamaterInfo(1037, null, this.SetDoubleValue),
				["FCT.CPS2.X5"] = new RcsSetParamaterInfo(1038, null, this.SetDoubleValue),
				["FCT.CPS2.Y5"] = new RcsSetParamaterInfo(1039, null, this.SetDoubleValue),
				["FCT.CPS2.X6"] = new RcsSetParamaterInfo(1040, null, this.SetDoubleValue),
				["FCT.CPS2.Y6"] = new RcsSetParamaterInfo(1041, null, this.SetDoubleValue),
				["FCT.CPS2.X7"] = new RcsSetParamaterInfo(1042, null, this.SetDoubleValue),
				["FCT.CPS2.Y7"] = new RcsSetParamaterInfo(1043, null, this.SetDoubleValue),
				["FCT.CPS2.X8"] = new RcsSetParamaterInfo(1044, null, this.SetDoubleValue),
				["FCT.CPS2.Y8"] = new RcsSetParamaterInfo(1045, null, this.SetDoubleValue),
				["FCT.CPS2.X9"] = new RcsSetParamaterInfo(1046, null, this.SetDoubleValue),
				["FCT.CPS2.Y9"] = new RcsSetParamaterInfo(1047, null, this.SetDoubleValue),
				["FCT.CPS2.X10"] = new RcsSetParamaterInfo(1048, null, this.SetDoubleValue),
				["FCT.CPS2.Y10"] = new RcsSetParamaterInfo(1049, null, this.SetDoubleValue),
				["FCT.CPS3.X1"] = new RcsSetParamaterInfo(1050, null, this.SetDoubleValue),
				["FCT.CPS3.Y1"] = new RcsSetParamaterInfo(1051, null, this.SetDoubleValue),
				["FCT.CPS3.X2"] = new RcsSetParamaterInfo(1052, null, this.SetDoubleValue),
				["FCT.CPS3.Y2"] = new RcsSetParamaterInfo(1053, null, this.SetDoubleValue),
				["FCT.CPS3.X3"] = new RcsSetParamaterInfo(1054, null, this.SetDoubleValue),
				["FCT.CPS3.Y3"] = new RcsSetParamaterInfo(1055, null, this.SetDoubleValue),
				["FCT.CPS3.X4"] = new RcsSetParamaterInfo(1056, null, this.SetDoubleValue),
				["FCT.CPS3.Y4"] = new RcsSetParamaterInfo(1057, null, this.SetDoubleValue),
				["FCT.CPS3.X5"] = new RcsSetParamaterInfo(1058, null, this.SetDoubleValue),
				["FCT.CPS3.Y5"] = new RcsSetParamaterInfo(1059, null, this.SetDoubleValue),
				["FCT.CPS3.X6"] = new RcsSetParamaterInfo(1060, null, this.SetDoubleValue),
				["FCT.CPS3.Y6"] = new RcsSetParamaterInfo(1061, null, this.SetDoubleValue),
				["FCT.CPS3.X7"] = new RcsSetParamaterInfo(1062, null, this.SetDoubleValue),
				["FCT.CPS3.Y7"] = new RcsSetParamaterInfo(1063, null, this.SetDoubleValue),
				["FCT.CPS3.X8"] = new RcsSetParamaterInfo(1064, null, this.SetDoubleValue),
				["FCT.CPS3.Y8"] = new RcsSetParamaterInfo(1065, null, this.SetDoubleValue),
				["FCT.CPS3.X9"] = new RcsSetParamaterInfo(1066, null, this.SetDoubleValue),
				["FCT.CPS3.Y9"] = new RcsSetParamaterInfo(1067, null, this.SetDoubleValue),
				["FCT.CPS3.X10"] = new RcsSetParamaterInfo(1068, null, this.SetDoubleValue),
				["FCT.CPS3.Y10"] = new RcsSetParamaterInfo(1069, null, this.SetDoubleValue),
				["FCT.CPS4.X1"] = new RcsSetParamaterInfo(1070, null, this.SetDoubleValue),
				["FCT.CPS4.Y1"] = new RcsSetParamaterInfo(1071, null, this.SetDoubleValue),
				["FCT.CPS4.X2"] = new RcsSetParamaterInfo(1072, null, this.SetDoubleValue),
				["FCT.CPS4.Y2"] = new RcsSetParamaterInfo(1073, null, this.SetDoubleValue),
				["FCT.CPS4.X3"] = new RcsSetParamaterInfo(1074, null, this.SetDoubleValue),
				["FCT.CPS4.Y3"] = new RcsSetParamaterInfo(1075, null, this.SetDoubleValue),
				["FCT.CPS4.X4"] = new RcsSetParamaterInfo(1076, null, this.SetDoubleValue),
				["FCT.CPS4.Y4"] = new RcsSetParamaterInfo(1077, null, this.SetDoubleValue),
				["FCT.CPS4.X5"] = new RcsSetParamaterInfo(1078, null, this.SetDoubleValue),
				["FCT.CPS4.Y5"] = new RcsSetParamaterInfo(1079, null, this.SetDoubleValue),
				["FCT.CPS4.X6"] = new RcsSetParamaterInfo(1080, null, this.SetDoubleValue),
				["FCT.CPS4.Y6"] = new RcsSetParamaterInfo(1081, null, this.SetDoubleValue),
				["FCT.CPS4.X7"] = new RcsSetParamaterInfo(1082, null, this.SetDoubleValue),
				["FCT.CPS4.Y7"] = new RcsSetParamaterInfo(1083, null, this.SetDoubleValue),
				["FCT.CPS4.X8"] = new RcsSetParamaterInfo(1084, null, this.SetDoubleValue),
				["FCT.CPS4.Y8"] = new RcsSetParamaterInfo(1085, null, this.SetDoubleValue),
				["FCT.CPS4.X9"] = new RcsSetParamaterInfo(1086, null, this.SetDoubleValue),
				["FCT.CPS4.Y9"] = new RcsSetParamaterInfo(1087, null, this.SetDoubleValue),
				["FCT.CPS4.X10"] = new RcsSetParamaterInfo(1088, null, this.SetDoubleValue),
				["FCT.CPS4.Y10"] = new RcsSetParamaterInfo(1089, null, this.SetDoubleValue),
				["FCT.CPS5.X1"] = new RcsSetParamaterInfo(1090, null, this.SetDoubleValue),
				["FCT.CPS5.Y1"] = new RcsSetParamaterInfo(1091, null, this.SetDoubleValue),
				["FCT.CPS5.X2"] = new RcsSetParamaterInfo(1092, null, this.SetDoubleValue),
				["FCT.CPS5.Y2"] = new RcsSetParamaterInfo(1093, null, this.SetDoubleValue),
				["FCT.CPS5.X3"] = new RcsSetParamaterInfo(1094, null, this.SetDoubleValue),
				["FCT.CPS5.Y3"] = new RcsSetParamaterInfo(1095, null, this.SetDoubleValue),
				["FCT.CPS5.X4"] = new RcsSetParamaterInfo(1096, null, this.SetDoubleValue),
				["FCT.CPS5.Y4"] = new RcsSetParamaterInfo(1097, null, this.SetDoubleValue),
				["FCT.CPS5.X5"] = new RcsSetParamaterInfo(1098, null, this.SetDoubleValue),
				["FCT.CPS5.Y5"] = new RcsSetParamaterInfo(1099, null, this.SetDoubleValue),
				["FCT.CPS5.X6"] = new RcsSetParamaterInfo(1100, null, this.SetDoubleValue),
				["FCT.CPS5.Y6"] = new RcsSetParamaterInfo(1101, null, this.SetDoubleValue),
				["FCT.CPS5.X7"] = new RcsSetParamaterInfo(1102, null, this.SetDoubleValue),
				["FCT.CPS5.Y7"] = new RcsSetParamaterInfo(1103, null, this.SetDoubleValue),
				["FCT.CPS5.X8"] = new RcsSetParamaterInfo(1104, null, this.SetDoubleValue),
				["FCT.CPS5.Y8"] = new RcsSetParamaterInfo(1105, null, this.SetDoubleValue),
				["FCT.CPS5.X9"] = new RcsSetParamaterInfo(1106, null, this.SetDoubleValue),
				["FCT.CPS5.Y9"] = new RcsSetParamaterInfo(1107, null, this.SetDoubleValue),
				["FCT.CPS5.X10"] = new RcsSetParamaterInfo(1108, null, this.SetDoubleValue),
				["FCT.CPS5.Y10"] = new RcsSetParamaterInfo(1109, null, this.SetDoubleValue),
				["FCT.BOUND_COND"] = new RcsSetParamaterInfo(null, null, null)
			};
		}

		/// <summary>
		/// Fills the KSS spline function generator information set.
		/// </summary>
		/// <returns>The algorithm information.</returns>
		[SuppressMessage(
			"Style",
			"IDE0037:Use inferred member name",
			Justification = "Declare explicit member names to prevent side-effects.")]
		private IDictionary<string, RcsSetParamaterInfo>
			InitializeRcsSplineParameterInfos()
		{
			// The spline table has 126 numbered entries with consecutive codes, plus FCTCTRL.OFFSET_IN,
			// which has no numbers and no action, so it is accepted but never sent. Preplanning codes run from
			// 1 to 126, and each main-run code is 126 higher, from 127 to 252. Example: FADE_IN
			// uses 6 for preplanning and 132 for the main run. Keep both sequences aligned when
			// adding entries.
			return new Dictionary<string, RcsSetParamaterInfo>(
				126,
				StringComparer.InvariantCultureIgnoreCase)
			{
				["MODE"] = new RcsSetParamaterInfo(1, 127, this.SetModeValue),
				["CLASS"] = new RcsSetParamaterInfo(2, 128, this.SetClassValue),
				["HAND_WEAVING"] = new RcsSetParamaterInfo(3, 129, this.SetBoolValue),
				["LIM_FULL_HAND_WEAVING"] = new RcsSetParamaterInfo(4, 130, this.SetDoubleValue),
				["LIM_NO_HAND_WEAVING"] = new RcsSetParamaterInfo(5, 131, this.SetDoubleValue),
				["FADE_IN"] = new RcsSetParamaterInfo(6, 132, this.SetDoubleValue),
				["FADE_OUT"] = new RcsSetParamaterInfo(7, 133, this.SetDoubleValue),
				["REF_SYS.SYS"] = new RcsSetParamaterInfo(8, 134, this.SetSysValue),
				["REF_SYS.ANGLES.A"] = new RcsSetParamaterInfo(9, 135, this.SetDoubleValue),
				["REF_SYS.ANGLES.B"] = new RcsSetParamaterInfo(10, 136, this.SetDoubleValue),
				["REF_SYS.ANGLES.C"] = new RcsSetParamaterInfo(11, 137, this.SetDoubleValue),
				["REF_SYS.GEOREF"] = new RcsSetParamaterInfo(12, 138, this.SetGeoRefValue),
				["FCT.MODE"] = new RcsSetParamaterInfo(13, 139, this.SetFctModeValue),
				["FCT.BLEND_IN"] = new RcsSetParamaterInfo(14, 140, this.SetDoubleValue),
				["FCT.BLEND_OUT"] = new RcsSetParamaterInfo(15, 141, this.SetDoubleValue),
				["FCT.PHASE_SHIFT"] = new RcsSetParamaterInfo(16, 142, this.SetDoubleValue),
				["FCT.FCT_DEF.AMPLITUDE1"] = new RcsSetParamaterInfo(17, 143, this.SetDoubleValue),
				["FCT.FCT_DEF.AMPLITUDE2"] = new RcsSetParamaterInfo(18, 144, this.SetDoubleValue),
				["FCT.FCT_DEF.WAVELENGTH_RATIO"] = new RcsSetParamaterInfo(19, 145, this.SetDoubleValue),
				["FCT.POLYNOMIAL.ORDER"] = new RcsSetParamaterInfo(20, 146, this.SetIntValue),
				["FCT.POLYNOMIAL.CPNUM"] = new RcsSetParamaterInfo(21, 147, this.SetIntValue),
				["FCT.POLYNOMIAL.CPS1.X1"] = new RcsSetParamaterInfo(22, 148, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y1"] = new RcsSetParamaterInfo(23, 149, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X2"] = new RcsSetParamaterInfo(24, 150, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y2"] = new RcsSetParamaterInfo(25, 151, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X3"] = new RcsSetParamaterInfo(26, 152, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y3"] = new RcsSetParamaterInfo(27, 153, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X4"] = new RcsSetParamaterInfo(28, 154, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y4"] = new RcsSetParamaterInfo(29, 155, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X5"] = new RcsSetParamaterInfo(30, 156, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y5"] = new RcsSetParamaterInfo(31, 157, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X6"] = new RcsSetParamaterInfo(32, 158, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y6"] = new RcsSetParamaterInfo(33, 159, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X7"] = new RcsSetParamaterInfo(34, 160, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y7"] = new RcsSetParamaterInfo(35, 161, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X8"] = new RcsSetParamaterInfo(36, 162, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y8"] = new RcsSetParamaterInfo(37, 163, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X9"] = new RcsSetParamaterInfo(38, 164, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y9"] = new RcsSetParamaterInfo(39, 165, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.X10"] = new RcsSetParamaterInfo(40, 166, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS1.Y10"] = new RcsSetParamaterInfo(41, 167, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X1"] = new RcsSetParamaterInfo(42, 168, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y1"] = new RcsSetParamaterInfo(43, 169, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X2"] = new RcsSetParamaterInfo(44, 170, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y2"] = new RcsSetParamaterInfo(45, 171, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X3"] = new RcsSetParamaterInfo(46, 172, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y3"] = new RcsSetParamaterInfo(47, 173, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X4"] = new RcsSetParamaterInfo(48, 174, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y4"] = new RcsSetParamaterInfo(49, 175, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X5"] = new RcsSetParamaterInfo(50, 176, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y5"] = new RcsSetParamaterInfo(51, 177, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X6"] = new RcsSetParamaterInfo(52, 178, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y6"] = new RcsSetParamaterInfo(53, 179, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X7"] = new RcsSetParamaterInfo(54, 180, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y7"] = new RcsSetParamaterInfo(55, 181, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X8"] = new RcsSetParamaterInfo(56, 182, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y8"] = new RcsSetParamaterInfo(57, 183, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X9"] = new RcsSetParamaterInfo(58, 184, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y9"] = new RcsSetParamaterInfo(59, 185, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.X10"] = new RcsSetParamaterInfo(60, 186, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS2.Y10"] = new RcsSetParamaterInfo(61, 187, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X1"] = new RcsSetParamaterInfo(62, 188, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y1"] = new RcsSetParamaterInfo(63, 189, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X2"] = new RcsSetParamaterInfo(64, 190, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y2"] = new RcsSetParamaterInfo(65, 191, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X3"] = new RcsSetParamaterInfo(66, 192, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y3"] = new RcsSetParamaterInfo(67, 193, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X4"] = new RcsSetParamaterInfo(68, 194, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y4"] = new RcsSetParamaterInfo(69, 195, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X5"] = new RcsSetParamaterInfo(70, 196, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y5"] = new RcsSetParamaterInfo(71, 197, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X6"] = new RcsSetParamaterInfo(72, 198, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y6"] = new RcsSetParamaterInfo(73, 199, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X7"] = new RcsSetParamaterInfo(74, 200, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y7"] = new RcsSetParamaterInfo(75, 201, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X8"] = new RcsSetParamaterInfo(76, 202, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y8"] = new RcsSetParamaterInfo(77, 203, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X9"] = new RcsSetParamaterInfo(78, 204, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y9"] = new RcsSetParamaterInfo(79, 205, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.X10"] = new RcsSetParamaterInfo(80, 206, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS3.Y10"] = new RcsSetParamaterInfo(81, 207, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X1"] = new RcsSetParamaterInfo(82, 208, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y1"] = new RcsSetParamaterInfo(83, 209, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X2"] = new RcsSetParamaterInfo(84, 210, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y2"] = new RcsSetParamaterInfo(85, 211, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X3"] = new RcsSetParamaterInfo(86, 212, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y3"] = new RcsSetParamaterInfo(87, 213, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X4"] = new RcsSetParamaterInfo(88, 214, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y4"] = new RcsSetParamaterInfo(89, 215, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X5"] = new RcsSetParamaterInfo(90, 216, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y5"] = new RcsSetParamaterInfo(91, 217, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X6"] = new RcsSetParamaterInfo(92, 218, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y6"] = new RcsSetParamaterInfo(93, 219, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X7"] = new RcsSetParamaterInfo(94, 220, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y7"] = new RcsSetParamaterInfo(95, 221, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X8"] = new RcsSetParamaterInfo(96, 222, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y8"] = new RcsSetParamaterInfo(97, 223, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X9"] = new RcsSetParamaterInfo(98, 224, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y9"] = new RcsSetParamaterInfo(99, 225, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.X10"] = new RcsSetParamaterInfo(100, 226, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS4.Y10"] = new RcsSetParamaterInfo(101, 227, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X1"] = new RcsSetParamaterInfo(102, 228, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y1"] = new RcsSetParamaterInfo(103, 229, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X2"] = new RcsSetParamaterInfo(104, 230, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y2"] = new RcsSetParamaterInfo(105, 231, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X3"] = new RcsSetParamaterInfo(106, 232, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y3"] = new RcsSetParamaterInfo(107, 233, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X4"] = new RcsSetParamaterInfo(108, 234, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y4"] = new RcsSetParamaterInfo(109, 235, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X5"] = new RcsSetParamaterInfo(110, 236, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y5"] = new RcsSetParamaterInfo(111, 237, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X6"] = new RcsSetParamaterInfo(112, 238, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y6"] = new RcsSetParamaterInfo(113, 239, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X7"] = new RcsSetParamaterInfo(114, 240, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y7"] = new RcsSetParamaterInfo(115, 241, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X8"] = new RcsSetParamaterInfo(116, 242, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y8"] = new RcsSetParamaterInfo(117, 243, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X9"] = new RcsSetParamaterInfo(118, 244, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y9"] = new RcsSetParamaterInfo(119, 245, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.X10"] = new RcsSetParamaterInfo(120, 246, this.SetDoubleValue),
				["FCT.POLYNOMIAL.CPS5.Y10"] = new RcsSetParamaterInfo(121, 247, this.SetDoubleValue),
				["FCT.POLYNOMIAL.BOUND_COND"] = new RcsSetParamaterInfo(122, 248, this.SetBoundCondValue),
				["FCTCTRL.ADJUST_WAVELENGTH"] = new RcsSetParamaterInfo(123, 249, this.SetBoolValue),
				["FCTCTRL.SCALE_IN"] = new RcsSetParamaterInfo(124, 250, this.SetDoubleValue),
				["FCTCTRL.SCALE_OUT"] = new RcsSetParamaterInfo(125, 251, this.SetDoubleValue),
				["FCTCTRL.OFFSET_IN"] = new RcsSetParamaterInfo(null, null, null),
				["FCTCTRL.OFFSET_OUT"] = new RcsSetParamaterInfo(126, 252, this.SetDoubleValue),
			};
		}

		/// <summary>
		/// Sends a weaving parameter set to the KSS modules.
		/// </summary>
		/// <param name="parameterSet">The parameter set to assign.</param>
		/// <param name="mainRun">Whether the weaving values are for the main run or preplanning values.</param>
		private void SendParameterSetToRcs(
			IFunctionGeneratorParameterSet parameterSet,
			bool mainRun)
		{
			// Set types that are not listed are ignored without any message.
			switch (parameterSet.Type)
			{
				case FunctionGeneratorParameterSetType.ClassicWeaving:
					this.SendClassicParameterSetToRcs(parameterSet, mainRun);
					break;
				case FunctionGeneratorParameterSetType.ClassicSensor:
					this.SendAdditionalClassicParameterSetToRcs(parameterSet, mainRun);
					break;
				case FunctionGeneratorParameterSetType.ClassicTechPar:
					this.SendAdditionalClassicParameterSetToRcs(parameterSet, mainRun);
					break;
				case FunctionGeneratorParameterSetType.Spline:
					this.SendSplineParameterSetToRcs(parameterSet, mainRun);
					break;
			}
		}

		/// <summary>
		/// Sends the weaving parameter set for spline motions to the KSS modules.
		/// </summary>
		/// <param name="parameterSet">The parameter set to assign.</param>
		/// <param name="mainRun">Whether the weaving values are for the main run or preplanning values.</param>
		private void SendSplineParameterSetToRcs(
			IFunctionGeneratorParameterSet parameterSet,
			bool mainRun)
		{
			// On this module the spline path refuses main-run updates, so it shows a message and
			// sends nothing. Preplanning values are still sent.
			if (this.owner.IsKss85RcsModule && mainRun)
			{
				this.owner.WriteMessage(
					Properties.Resources.WeavingChangeDuringMotionNotSupported);
				return;
			}

			// Spline groups are shifted by 1, so parameter set group 0 becomes controller group 1.
			// The result must stay at 6 or below, or SetValue routes it to the classic channel.
			var groupNumber = parameterSet.GroupNumber + 1;
			foreach (var parameter in parameterSet.Parameters)
			{
				// The indexer throws KeyNotFoundException for any parameter name missing from the
				// table, so every key the interpreter can emit must be listed there. Lookup
				// ignores case.
				var parameterInfo = this
					.rcsSplineParamaterInfos[parameter.Key];
				var setWeavingAction = parameterInfo.SetAction;
				var parameterNumber = mainRun
					? parameterInfo.MainRunParameterNumber
					: parameterInfo.ParameterNumber;
				// Entries whose number for the requested run is null are skipped silently. In the
				// classic table this applies to CLASS and the FCT entries during the main run, and
				// to BOUND_COND in both runs. This check is what makes those entries safe to keep
				// in the table.
				if (setWeavingAction != null && parameterNumber.HasValue)
				{
					setWeavingAction(
						parameter.Key,
						groupNumber,
						parameterNumber.Value,
						parameter.Value);
				}
			}
		}

		/// <summary>
		/// Sends the weaving parameter set for classic motions to the KSS modules.
		/// </summary>
		/// <param name="parameterSet">The parameter set to assign.</param>
		/// <param name="mainRun">Whether the weaving values are for the main run or preplanning values.</param>
		private void SendClassicParameterSetToRcs(
			IFunctionGeneratorParameterSet parameterSet,
			bool mainRun)
		{
			// On this module classic weaving parameters are never sent, either for preplanning or
			// for the main run.
			if (this.owner.IsKss85RcsModule)
			{
				return;
			}

			// Classic groups are shifted by 7 so that they land above the spline range and
			// SetValue routes them through the direct command channel. Example: parameter set
			// group 2 becomes group 9.
			var groupNumber = parameterSet.GroupNumber + 7;
			foreach (var parameter in parameterSet.Parameters)
			{
				// Same rule as the spline path: an unknown key throws KeyNotFoundException instead
				// of being skipped.
				var parameterInfo = this
					.rcsClassicParamaterInfos[parameter.Key];
				var setWeavingAction = parameterInfo.SetAction;
				var parameterNumber = mainRun
					? parameterInfo.MainRunParameterNumber
					: parameterInfo.ParameterNumber;
				if (setWeavingAction != null && parameterNumber.HasValue)
				{
					setWeavingAction(
						parameter.Key,
						groupNumber,
						parameterNumber.Value,
						parameter.Value);
				}
			}
		}

		/// <summary>
		/// Sends additional classic function generator information to the KSS modules.
		/// </summary>
		/// <param name="parameterSet">The parameter set to assign.</param>
		/// <param name="mainRun">Whether the weaving values are for the main run or preplanning values.</param>
		private void SendAdditionalClassicParameterSetToRcs(
			IFunctionGeneratorParameterSet parameterSet,
			bool mainRun)
		{
			// Sensor and technology parameter sets are also dropped on this module.
			if (this.owner.IsKss85RcsModule)
			{
				return;
			}

			foreach (var parameter in parameterSet.Parameters)
			{
				// Keys are matched in upper case, so the interpreter's casing does not matter.
				// Keys that are not listed are ignored. The main run writes the variables with the
				// _C suffix, and preplanning writes the plain variables.
				switch (parameter.Key.ToUpperInvariant())
				{
					case "TECHSYS":
						// The value must be a string, otherwise the cast throws
						// InvalidCastException. It is upper-cased before writing.
						this.owner.RcsData.Modify(
							mainRun ? "$TECHSYS_C" : "$TECHSYS",
							((string)parameter.Value).ToUpperInvariant());
						break;
					case "TECHANGLE.A":
						// The value must be a boxed double; a boxed int throws
						// InvalidCastException. Invariant culture keeps a dot as the decimal
						// separator, whatever the UI culture.
						this.owner.RcsData.Modify(
							mainRun ? "$TECHANGLE_C.A" : "$TECHANGLE.A",
							((double)parameter.Value).ToString(CultureInfo.InvariantCulture));
						break;
					case "TECHANGLE.B":
						this.owner.RcsData.Modify(
							mainRun ? "$TECHANGLE_C.B" : "$TECHANGLE.B",
							((double)parameter.Value).ToString(CultureInfo.InvariantCulture));
						break;
					case "TECHANGLE.C":
						this.owner.RcsData.Modify(
							mainRun ? "$TECHANGLE_C.C" : "$TECHANGLE.C",
							((double)parameter.Value).ToString(CultureInfo.InvariantCulture));
						break;
				}
			}
		}

		/// <summary>
		/// Handles the boundary condition parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetBoundCondValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			// A null value means the parameter is not set, so nothing is written. The same rule
			// applies to every setter below.
			if (value == null)
			{
				return;
			}

			// Symbolic values are matched without regard to case and mapped to numeric codes. Any
			// other value throws, so an unsupported setting stops the send instead of being
			// dropped.
			switch (value.ToString().ToUpperInvariant())
			{
				case "#CYCLIC":
					this.SetValue(name, groupNumber, parameterNumber, 1);
					break;
				case "#NATURAL":
					this.SetValue(name, groupNumber, parameterNumber, 2);
					break;
				default:
					throw new InvalidOperationException(
						$"Unexpected value {value} for weaving parameter {name}.");
			}
		}

		/// <summary>
		/// Handles the FCT mode parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetFctModeValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			switch (value.ToString().ToUpperInvariant())
			{
				case "#FCT_POLYNOMIAL":
					this.SetValue(name, groupNumber, parameterNumber, 1);
					break;
				case "#FCT_SIN":
					this.SetValue(name, groupNumber, parameterNumber, 2);
					break;
				default:
					throw new InvalidOperationException(
						$"Unexpected value {value} for weaving parameter {name}.");
			}
		}

		/// <summary>
		/// Handles the GeoRef parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetGeoRefValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			switch (value.ToString().ToUpperInvariant())
			{
				case "#X":
					this.SetValue(name, groupNumber, parameterNumber, 1);
					break;
				case "#Y":
					this.SetValue(name, groupNumber, parameterNumber, 2);
					break;
				case "#Z":
					this.SetValue(name, groupNumber, parameterNumber, 3);
					break;
				case "#A":
					this.SetValue(name, groupNumber, parameterNumber, 4);
					break;
				case "#B":
					this.SetValue(name, groupNumber, parameterNumber, 5);
					break;
				case "#C":
					this.SetValue(name, groupNumber, parameterNumber, 6);
					break;
				// #NONE is accepted but writes nothing, so the controller keeps its previous
				// reference value.
				case "#NONE":
					// DoNothing
					break;
				default:
					throw new InvalidOperationException(
						$"Unexpected value {value} for weaving parameter {name}.");
			}
		}

		/// <summary>
		/// Handles the reference system parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetSysValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			switch (value.ToString().ToUpperInvariant())
			{
				case "#WORLD":
					this.SetValue(name, groupNumber, parameterNumber, 1);
					break;
				case "#BASE":
					this.SetValue(name, groupNumber, parameterNumber, 2);
					break;
				case "#ROBROOT":
					this.SetValue(name, groupNumber, parameterNumber, 3);
					break;
				case "#TCP":
					this.SetValue(name, groupNumber, parameterNumber, 4);
					break;
				case "#TTS":
					this.SetValue(name, groupNumber, parameterNumber, 5);
					break;
				default:
					throw new InvalidOperationException(
						$"Unexpected value {value} for weaving parameter {name}.");
			}
		}

		/// <summary>
		/// Handles the sensor class parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetClassValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			switch (value.ToString().ToUpperInvariant())
			{
				case "#PATH":
					this.SetValue(name, groupNumber, parameterNumber, 1);
					break;
				case "#SYSTIME":
					this.SetValue(name, groupNumber, parameterNumber, 2);
					break;
				case "#VEL":
					this.SetValue(name, groupNumber, parameterNumber, 3);
					break;
				default:
					throw new InvalidOperationException(
						$"Unexpected value {value} for weaving parameter {name}.");
			}
		}

		/// <summary>
		/// Handles the sensor mode parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetModeValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			// The codes start at 1: #OFF is 1, #CYCLE is 2 and #SINGLE is 3.
			switch (value.ToString().ToUpperInvariant())
			{
				case "#OFF":
					this.SetValue(name, groupNumber, parameterNumber, 1);
					break;
				case "#CYCLE":
					this.SetValue(name, groupNumber, parameterNumber, 2);
					break;
				case "#SINGLE":
					this.SetValue(name, groupNumber, parameterNumber, 3);
					break;
				default:
					throw new InvalidOperationException(
						$"Unexpected value {value} for weaving parameter {name}.");
			}
		}

		/// <summary>
		/// Handles a integer parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetIntValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			// An unboxing cast: the value must be a boxed int exactly. A long or a double throws
			// InvalidCastException.
			this.SetValue(name, groupNumber, parameterNumber, (int)value);
		}

		/// <summary>
		/// Handles a boolean parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetBoolValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			// Written as the number 1 for true and 0 for false, because the controller only takes
			// double values.
			this.SetValue(name, groupNumber, parameterNumber, (bool)value ? 1 : 0);
		}

		/// <summary>
		/// Handles a double parameter of the weaving parameter set.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetDoubleValue(
			string name,
			int groupNumber,
			int parameterNumber,
			object value)
		{
			if (value == null)
			{
				return;
			}

			// The value must be a boxed double exactly; a boxed int throws InvalidCastException.
			this.SetValue(name, groupNumber, parameterNumber, (double)value);
		}

		/// <summary>
		/// Sets a weaving parameter of the given group to the given value.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="groupNumber">The group number of the parameter.</param>
		/// <param name="parameterNumber">The parameter number of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		private void SetValue(
			string name,
			int groupNumber,
			int parameterNumber,
			double value)
		{
			// Group numbers above 6 can only come from the classic path, which adds 7, so they go
			// through the direct command channel; spline groups, shifted by 1, go to the motion
			// controller. Example: classic group 0 becomes 7 and goes direct, spline group 0
			// becomes 1 and goes to the motion controller. Changing either offset without changing
			// this threshold sends values to the wrong module.
			if (groupNumber > 6)
			{
				// A false return means the controller rejected the value. The exception carries
				// the controller's result text so the cause can be reported.
				if (!this.owner.DirectRcsCommands.SetWeavingGroupParameter(groupNumber, parameterNumber, value, out var rcsResult))
				{
					throw new InvalidOperationException(
						$"Unable to set {value} to weaving parameter {name}. ({rcsResult})");
				}
			}
			else
			{
				// Rejection is reported the same way as on the direct channel.
				if (!this.owner.RrsMotionController.SetWeavingGroupParameter(groupNumber, parameterNumber, value, out var rcsResult))
				{
					throw new InvalidOperationException(
						$"Unable to set {value} to weaving parameter {name}. ({rcsResult})");
				}
			}
		}

		/// <summary>
		/// Sets the value of a weaving parameter.
		/// </summary>
		private delegate void SetWeavingAction(
			string name,
			int groupNumber,
			int parameterNumber,
			object value);

		/// <summary>
		/// Holds the RCS access information for a weaving parameter.
		/// </summary>
		private sealed class RcsSetParamaterInfo
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="RcsSetParamaterInfo"/> class.
			/// </summary>
			/// <param name="parameterNumber">The parameter number of the weaving parameter.</param>
			/// <param name="mainRunParameterNumber">The parameter number of the main run weaving parameter.</param>
			/// <param name="setAction">The action to use for setting the parameter value.</param>
			public RcsSetParamaterInfo(
				int? parameterNumber,
				int? mainRunParameterNumber,
				SetWeavingAction setAction)
			{
				// A null number means the parameter has no slot in that run, and the send loops
				// skip it.
				this.ParameterNumber = parameterNumber;
				this.MainRunParameterNumber = mainRunParameterNumber;
				this.SetAction = setAction;
			}

			/// <summary>
			/// Gets the parameter number of the weaving parameter.
			/// </summary>
			public int? ParameterNumber { get; }

			/// <summary>
			/// Gets the parameter number of the main run weaving parameter.
			/// </summary>
			public int? MainRunParameterNumber { get; }

			/// <summary>
			/// Gets the action to use for setting the parameter value.
			/// </summary>
			public SetWeavingAction SetAction { get; }
		}
	}
}
