/*
 * Rewrites a parsed KRL $config.dat declaration list in place so that its tool, base, load and
 * external machine tables match the tool and base frames of a robot controller. Patch runs three
 * stages in a fixed order. First it resizes the arrays and fills them with defaults. Next it
 * resets and fills the MACHINE_DEF entries, copying them from the $config.dat in the controller's
 * robot data pack folder when that folder exists. Last it writes each tool and base, and non-world
 * bases use the machine list from the second stage to find their MACHINE_DEF index. Required
 * entries that are missing raise InvalidOperationException.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.MotionExecution;
using MotionExecution = BelneVel.KrlInterpreter.MotionExecution;
using Conversion = LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Conversion.ComponentData;
using LanviTix.ProgrammingCore.RoboTeam;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System;
namespace LanviTix.MadaService
{
	/// <summary>
	/// Keeps no state besides the IDatFile, whose declaration list every method edits or searches
	/// directly.
	/// </summary>
	public class ConfigDatPatcher
	{
		/// <summary>
		/// Decimal places used when rounding tool and base positions; GetLoad rounds to the same
		/// count but with literal values.
		/// </summary>
		private const int floatDigits = 8;

		private readonly IDatFile datFile;

		public ConfigDatPatcher(IDatFile datFile)
		{
			this.datFile = datFile;
		}

		private IDeclarationList DeclarationList => datFile.DeclarationList;

		/// <summary>
		/// Order matters: resizing first guarantees an initialization exists for every KRL index
		/// from 1 up to the tool and base counts, which the tool and base writers look up and throw
		/// on if absent.
		/// </summary>
		public void Patch(TelveVo.Create3D.IRobotController robotController,
			TelveVo.Create3D.IRrsRobotController rrsRobotController)
		{
			// Configure MAX_* values
			AdjustToolBaseSize(robotController);

			// Fill data, this overwrites all mandatory init values set by AdjustToolBaseSize
			IList<ConfigDatMachine> configDatMachines = SetExternalMachines(rrsRobotController);

			// Tools are zero-based here, while KRL arrays are one-based, so tool i lands in
			// TOOL_DATA[i+1] and its sibling arrays.
			for (int i = 0; i < robotController.Tools.Count; i++)
			{
				SetToolData(i, robotController.Tools[i]);
			}

			// Bases run after SetExternalMachines because a non-world base needs the machine list
			// it returns.
			for (int i = 0; i < robotController.Bases.Count; i++)
			{
				SetBaseData(configDatMachines, i, robotController.Bases[i]);
			}
		}

		/// <summary>
		/// Example: "BASE_DATA[3]Table" becomes "Table", and the prefix test ignores case. A name
		/// that lacks the prefix, or has the prefix but no closing ']', is returned unchanged.
		/// </summary>
		private static string FixBaseName(string name)
		{
			// Names in the "BASE_DATA[1]" format have their index prefix removed
			if (name.StartsWith("BASE_DATA[", StringComparison.InvariantCultureIgnoreCase))
			{
				string substring = name.Substring("BASE_DATA[".Length);
				int index = substring.IndexOf("]", StringComparison.InvariantCulture);
				if (index >= 0)
				{
					substring = substring.Substring(index + 1);
					return substring;
				}
			}

			return name;
		}

		/// <summary>
		/// Same stripping as FixBaseName for the "TOOL_DATA[" prefix, e.g. "TOOL_DATA[2]Gripper"
		/// becomes "Gripper".
		/// </summary>
		private static string FixToolName(string name)
		{
			// Names in the "TOOL_DATA[1]" format have their index prefix removed
			if (name.StartsWith("TOOL_DATA[", StringComparison.InvariantCultureIgnoreCase))
			{
				string substring = name.Substring("TOOL_DATA[".Length);
				int index = substring.IndexOf("]", StringComparison.InvariantCulture);
				if (index >= 0)
				{
					substring = substring.Substring(index + 1);
					return substring;
				}
			}

			return name;
		}

		/// <summary>
		/// Matches the array name ignoring case and compares only the first index, so for
		/// TOOL_NAME[2,] the lookup index is 2. It returns the first match and throws rather than
		/// returning null.
		/// </summary>
		private static IKrlArrayInitialization GetArrayInitialization(
			IDeclarationList declarationList,
			int index,
			string name)
		{
			var arrayInitialization = declarationList.OfType<IKrlArrayInitialization>()
				.Where(a => name.Equals(a.ArrayName, StringComparison.InvariantCultureIgnoreCase))
				.FirstOrDefault(initialization =>
					(initialization.Indices != null) && initialization.Indices.Count >= 1 &&
					(initialization.Indices.First() == index));

			if (arrayInitialization == null)
			{
				throw new InvalidOperationException($"{name}[{index}] not found in $config.dat.");
			}

			return arrayInitialization;
		}

		/// <summary>
		/// Blank MACHINE_DEF value with MECH_TYPE #NONE that SetExternalMachines writes into every
		/// entry before filling the used ones.
		/// </summary>
		private static IKrlConstant GetEmptyMachineDefValue()
		{
			return StatementBuilder.CreateConstantAggregate().FromString(
				$"{{NAME[] \" \",COOP_KRC_INDEX 0,PARENT[] \" \",ROOT {{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}},MECH_TYPE #NONE,GEOMETRY[] \" \"}}").Build();
		}

		/// <summary>
		/// Any mode other than base or tool oriented, including new enum values, falls back to
		/// #NONE.
		/// </summary>
		private static string GetKrlIpoMode(TelveVo.Create3D.RobotFrameIpoMode ipoMode)
		{
			switch (ipoMode)
			{
				case TelveVo.Create3D.RobotFrameIpoMode.BaseOriented:
					return "#BASE";
				case TelveVo.Create3D.RobotFrameIpoMode.ToolOriented:
					return "#TCP";
				default:
					return "#NONE";
			}
		}

		/// <summary>
		/// Builds a LOAD_DATA aggregate from the frame's Mass, Inertia and CenterOfGravity
		/// properties. If any one of them is missing, it returns the same M -1 default that
		/// AdjustToolBaseSize writes.
		/// </summary>
		private static IKrlAggregate GetLoad(TelveVo.Create3D.IRobotFrame tool)
		{
			var massProperty = tool.GetProperty("Mass");
			var inertiaProperty = tool.GetProperty("Inertia");
			var positionOfMassProperty = tool.GetProperty("CenterOfGravity");
			if (massProperty == null || inertiaProperty == null || positionOfMassProperty == null)
			{
				return Statements.FromString<IKrlAggregate>(
					"{M -1.00000,CM {X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0},J {X 0.0,Y 0.0,Z 0.0}}");
			}

			// Mass is converted from the canonical unit when a unit is attached and otherwise used
			// as is, then rounded to 8 places and formatted with the invariant culture so the
			// decimal separator is always '.'.
			string m = Math.Round((double)(massProperty.Unit?.ConvertFromCanonical((double)massProperty.Value) ?? massProperty.Value), 8).ToString(CultureInfo.InvariantCulture);
			string j = ((TelveVo.Create3D.Vector3) inertiaProperty.Value).ToKrlString(8);
			string cm = ((TelveVo.Create3D.Matrix) positionOfMassProperty.Value).ToKrlFrame().Round(8).ToString();
			return Statements.FromString<IKrlAggregate>($"{{M {m},CM {cm},J {{{j}}}}}");
		}

		/// <summary>
		/// COOP_KRC_INDEX is fixed at 1 and PARENT and GEOMETRY are blank; the position is embedded
		/// through its ToString as the ROOT value.
		/// </summary>
		private static IKrlConstant GetMachineDefValue(string name, MotionExecution.IPos pos, string machineType)
		{
			return StatementBuilder.CreateConstantAggregate().FromString(
				$"{{NAME[] \"{name}\",COOP_KRC_INDEX 1,PARENT[] \" \",ROOT {pos},MECH_TYPE {machineType},GEOMETRY[] \" \"}}").Build();
		}

		/// <summary>
		/// The returned string is compared with "NONE" in SetExternalMachines, so only an exact
		/// match marks the entry as unused.
		/// </summary>
		private static string GetMechTypeFromMachineDefConstant(IKrlConstant constant)
		{
			IKrlConstantAggregate aggregate = (IKrlConstantAggregate)constant;
			return aggregate.Value.GetComponent("MECH_TYPE").Constant.GetValue().ToString();
		}

		/// <summary>
		/// Trimmed so that the " " placeholder name becomes an empty string.
		/// </summary>
		private static string GetNameFromMachineDefConstant(IKrlConstant constant)
		{
			IKrlConstantAggregate aggregate = (IKrlConstantAggregate)constant;
			return aggregate.Value.GetComponent("NAME").Constant.GetValue().ToString().Trim();
		}

		/// <summary>
		/// Int32.Parse throws a FormatException if the stored value is not an integer.
		/// </summary>
		private static int GetCoopKrcIndexFromMachineDefConstant(IKrlConstant constant)
		{
			IKrlConstantAggregate aggregate = (IKrlConstantAggregate)constant;
			return Int32.Parse(aggregate.Value.GetComponent("COOP_KRC_INDEX").Constant.GetValue().ToString());
		}

		/// <summary>
		/// Returns the first variable declaration whose identifier matches ignoring case. When it
		/// is missing, it returns null unless throwNotFoundException is set.
		/// </summary>
		private static IVariableDeclaration GetVariable(
			IDeclarationList declarationList,
			string name,
			bool throwNotFoundException)
		{
			var variable = declarationList.OfType<IVariableDeclaration>()
				.FirstOrDefault(a => name.Equals(a.Identifier.Name, StringComparison.InvariantCultureIgnoreCase));
			if (variable == null && throwNotFoundException)
			{
				throw new InvalidOperationException(name + " not found in $config.dat.");
			}

			return variable;
		}

		/// <summary>
		/// Returns null when the pack folder path is empty or not on disk, which makes
		/// SetExternalMachines fall back to a robot-only MACHINE_DEF. When the folder exists but
		/// KRC\R1\System\$config.dat does not, File.ReadAllText throws. Parse errors are swallowed
		/// by the strategy, and the first parsed module is used.
		/// </summary>
		private static IKrlModule ParseProjectorConfigDatModel(
			TelveVo.Create3D.IRrsRobotController rrsRobotController)
		{
			if (string.IsNullOrEmpty(rrsRobotController.RobotDataPackFolder.PackFolderLocalPath) ||
			    !Directory.Exists(rrsRobotController.RobotDataPackFolder.PackFolderLocalPath))
			{
				return null;
			}

			KrlModel model = new KrlModel(new SwallowErrorsStrategy());
			string path = System.IO.Path.Combine(rrsRobotController.RobotDataPackFolder.PackFolderLocalPath,
				@"KRC\R1\System\$config.dat");
			string programContent = File.ReadAllText(path);
			model.Parse(path, programContent);
			return model.Modules.First();
		}

		/// <summary>
		/// When MAX_TOOL and MAX_BASE already equal the counts, the existing initializations are
		/// kept and simply overwritten later by index. Otherwise it resets the sizes, deletes every
		/// initialization of the listed arrays and regenerates default ones.
		/// </summary>
		private void AdjustToolBaseSize(TelveVo.Create3D.IRobotController robotController)
		{
			int toolSize = robotController.Tools.Count;
			int baseSize = robotController.Bases.Count;
			if (toolSize == GetMaxToolSize() && baseSize == GetMaxBaseSize())
			{
				return;
			}

			// Adjust counts
			GetVariable(DeclarationList, "MAX_TOOL", true).Constant.SetValue(toolSize);
			GetVariable(DeclarationList, "MAX_BASE", true).Constant.SetValue(baseSize);
			// MAX_LOAD may be absent. When present, it is set to the base count, not the tool
			// count.
			IKrlConstant constant = GetVariable(DeclarationList, "MAX_LOAD", false)?.Constant;
			if (constant == null)
			{
				// MAX_LOAD is optional
			}
			else
			{
				constant.SetValue(baseSize);
			}

			// Adjust cleanup lists
			var allNames = new HashSet<string>()
			{
				"TOOL_DATA",
				"TOOL_NAME",
				"TOOL_TYPE",
				"LOAD_DATA",
				"MACHINE_TOOL_DAT",
				"BASE_DATA",
				"BASE_NAME",
				"BASE_TYPE",
				"MACHINE_FRAME_DAT",
				"LOAD_NAME",
				"LOAD_MODE",
				"LOAD_RESULT",
			};

			// Removal must come first: SetArraySizeAndInitialize only inserts, so skipping it
			// would leave two initializations per index, and lookups would pick the stale one.
			RemoveArrayInitializations(allNames);

			// The last argument decides whether a missing declaration throws; the three LOAD_MODE,
			// LOAD_RESULT and LOAD_NAME arrays are optional and silently skipped. String arrays
			// use the "[i,]" form, and doubled braces are escapes for string.Format.
			SetArraySizeAndInitialize("TOOL_DATA", toolSize, "TOOL_DATA[{0}]={{X 0,Y 0,Z 0,A 0,B 0,C 0}}", true);
			SetArraySizeAndInitialize("TOOL_NAME", toolSize, "TOOL_NAME[{0},]=\" \"", true);
			SetArraySizeAndInitialize("TOOL_TYPE", toolSize, "TOOL_TYPE[{0}]=#NONE", true);
			SetArraySizeAndInitialize("LOAD_DATA", toolSize,
				"LOAD_DATA[{0}]={{M -1.0,CM {{X 0.0,Y 0.0,Z 0.0,A 0.0,B 0.0,C 0.0}},J {{X 0.0,Y 0.0,Z 0.0}}}}", true);
			SetArraySizeAndInitialize("MACHINE_TOOL_DAT", toolSize,
				"MACHINE_TOOL_DAT[{0}]={{MACH_DEF_INDEX 0,PARENT[] \" \",GEOMETRY[] \" \"}}", true);
			SetArraySizeAndInitialize("BASE_DATA", baseSize, "BASE_DATA[{0}]={{X 0,Y 0,Z 0,A 0,B 0,C 0}}", true);
			SetArraySizeAndInitialize("BASE_NAME", baseSize, "BASE_NAME[{0},]=\" \"", true);
			SetArraySizeAndInitialize("BASE_TYPE", baseSize, "BASE_TYPE[{0}]=#NONE", true);
			SetArraySizeAndInitialize("MACHINE_FRAME_DAT", baseSize, "MACHINE_FRAME_DAT[{0}]={{MACH_DEF_INDEX 0,PARENT[] \" \",GEOMETRY[] \" \"}}", true);
			SetArraySizeAndInitialize("LOAD_MODE", baseSize, "LOAD_MODE[{0}]=#NONE", false);
			SetArraySizeAndInitialize("LOAD_RESULT", baseSize, "LOAD_RESULT[{0}]=#NONE", false);
			SetArraySizeAndInitialize("LOAD_NAME", baseSize, "LOAD_NAME[{0},]=\" \"", false);
		}

		private int GetMaxBaseSize()
		{
			// GetValue returns an object, so the cast only succeeds when the stored constant is
			// boxed as an int.
			return (int)GetVariable(DeclarationList, "MAX_BASE", true).Constant.GetValue();
		}

		private int GetMaxToolSize()
		{
			return (int)GetVariable(DeclarationList, "MAX_TOOL", true).Constant.GetValue();
		}

		/// <summary>
		/// Walks backwards so RemoveAt does not shift entries not yet visited. With the HashSet
		/// passed in by AdjustToolBaseSize, name matching is case-sensitive, unlike the other
		/// lookups.
		/// </summary>
		private void RemoveArrayInitializations(ICollection<string> names)
		{
			IDeclarationList declarationList = datFile.DeclarationList;
			for (int i = declarationList.Count - 1; i >= 0; i--)
			{
				IKrlArrayInitialization arrayInitialization = declarationList[i] as IKrlArrayInitialization;
				if ((arrayInitialization != null) && names.Contains(arrayInitialization.ArrayName))
				{
					declarationList.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Sets the first dimension of the declaration and inserts `size` initializations directly
		/// after it. Each one is inserted at the same position while counting down, so size 3
		/// inserts [3], then [2] before it, then [1], giving the order [1],[2],[3]. A size of 0
		/// only changes the dimension.
		/// </summary>
		private void SetArraySizeAndInitialize(
			string arrayName,
			int size,
			string format,
			bool throwNotFoundException)
		{
			IVariableDeclaration variableDeclaration = GetVariable(DeclarationList, arrayName, throwNotFoundException);
			if (variableDeclaration == null)
			{
				return;
			}

			variableDeclaration.Id.Indices[0] = size;
			int index = datFile.DeclarationList.IndexOf(variableDeclaration);
			for (int i = size; i >= 1; i--)
			{
				datFile.DeclarationList.Insert(index + 1,
					Statements.FromString<IKrlArrayInitialization>(string.Format(format, i)));
			}
		}

		/// <summary>
		/// Writes BASE_DATA, BASE_NAME, BASE_TYPE and MACHINE_FRAME_DAT for KRL index index+1,
		/// where index is zero-based. MACH_DEF_INDEX links the base to the MACHINE_DEF entry
		/// numbered machineIndex.
		/// </summary>
		private void SetBase(MotionExecution.IPos pos, int index, TelveVo.Create3D.IRobotFrame baseValue,
			int machineIndex, IKrlArrayInitialization baseData)
		{
			baseData.Constant = StatementBuilder.CreateConstantAggregate().FromString(pos.ToString()).Build();
			GetArrayInitialization(DeclarationList, index + 1, "BASE_NAME").Constant =
				StatementBuilder.CreateConstantString().WithValue(FixBaseName(baseValue.Name)).Build();
			GetArrayInitialization(DeclarationList, index + 1, "BASE_TYPE").Constant.SetValue(
				GetKrlIpoMode(baseValue.IpoMode));
			GetArrayInitialization(DeclarationList, index + 1, "MACHINE_FRAME_DAT").Constant =
				StatementBuilder.CreateConstantAggregate().FromString(
					$"{{MACH_DEF_INDEX {machineIndex},PARENT[] \" \",GEOMETRY[] \" \"}}").Build();
		}

		private void SetBaseData(IList<ConfigDatMachine> configDatMachines, int index,
			TelveVo.Create3D.IRobotFrame baseValue)
		{
			// The BASE_DATA entry is looked up first, so a missing one throws before any machine
			// lookup.
			IKrlArrayInitialization baseData = GetArrayInitialization(DeclarationList, index + 1, "BASE_DATA");
			// A non-world base is stored relative to the flange node of the machine it belongs to.
			// A world base keeps its own position and is tied to machine 1, which is the robot
			// entry in the default MACHINE_DEF.
			if (baseValue.GetBaseType() != Conversion.BaseType.World)
			{
				var configDatMachine = SearchConfigDatMachine(baseValue, configDatMachines);
				var pos = baseValue.TransformationIn(configDatMachine.ComponentDescription.FlangeNode).ToKrlPos()
					.Round(floatDigits);
				SetBase(pos, index, baseValue, configDatMachine.ConfigDatNumber, baseData);
			}
			else
			{
				var pos = baseValue.GetPosition().ToKrlPos().Round(floatDigits);
				SetBase(pos, index, baseValue, 1, baseData);
			}
		}

		/// <summary>
		/// Finds the machine whose component is the root component of the base's servo controller.
		/// It throws if there is none, returns the single match, and when several share the
		/// component picks the one on the flange the base is attached to, throwing if none matches.
		/// </summary>
		private ConfigDatMachine SearchConfigDatMachine(TelveVo.Create3D.IRobotFrame baseValue,
			IList<ConfigDatMachine> configDatMachines)
		{
			var end = baseValue.GetServoController();
			var endExternalComponent = end.RootNode.Component;
			List<ConfigDatMachine> configDatMachinesForComponent = configDatMachines
				.Where(cm => cm.ComponentDescription.Component == endExternalComponent).ToList();
			if (configDatMachinesForComponent.Count == 0)
			{
				// couldn't find any config.dat entry for component, probably not configured in machine builder
				throw new InvalidOperationException(string.Format(Properties.Resources.ConfigDatMachineNotFound,
					baseValue.Name, baseValue.GetOwnerComponent().Name, endExternalComponent.Name));
			}

			if (configDatMachinesForComponent.Count == 1)
			{
				// Already found configDatMachine
				return configDatMachinesForComponent[0];
			}

			// More than 1 configured, so they only differ on the requested flange
			TelveVo.Create3D.ISimNode usedFlangeNode = baseValue.GetAttachedToFlangeNode();
			ConfigDatMachine configDatMachine =
				configDatMachinesForComponent.FirstOrDefault(m => m.ComponentDescription.FlangeNode == usedFlangeNode);
			if (configDatMachine == null)
			{
				// couldn't find any config.dat entry for component, probably not configured in machine builder
				throw new InvalidOperationException(string.Format(Properties.Resources.ConfigDatMachineNotFound,
					baseValue.Name, baseValue.GetOwnerComponent().Name + " (" + (usedFlangeNode.Name) + ")", endExternalComponent.Name));
			}

			return configDatMachine;
		}

		/// <summary>
		/// Clears MACHINE_DEF, fills it, and returns the machines used later to resolve bases. With
		/// no MACHINE_DEF declaration, the returned list is empty, so any non-world base later
		/// fails in SearchConfigDatMachine. The declaration name is compared case-sensitively here.
		/// </summary>
		private IList<ConfigDatMachine> SetExternalMachines(TelveVo.Create3D.IRrsRobotController rrsRobotController)
		{
			IVariableDeclaration machineDef = datFile.DeclarationList.OfType<IVariableDeclaration>()
				.FirstOrDefault(v => "MACHINE_DEF".Equals(v.Id.Name));
			if (machineDef == null)
			{
				return new List<ConfigDatMachine>(0);
			}

			// Reset MACHINE_DEF
			for (int i = 1; i <= machineDef.Id.Indices[0]; i++)
			{
				var arrayInitialization = GetArrayInitialization(DeclarationList, i, "MACHINE_DEF");
				arrayInitialization.Constant = GetEmptyMachineDefValue();
			}

			var configDatMachines = new List<ConfigDatMachine>();

			// Reading other config.dat for reference
			IKrlModule projectorModel = ParseProjectorConfigDatModel(rrsRobotController);

			if (projectorModel == null)
			{
				// Set robot as default
				int robotMachineNumber = 1;
				// Without a reference file, only entry 1 is filled: the robot at a zero root with
				// type #ROBOT.
				string robotMachineName = rrsRobotController.Node.Component.Name;
				SetMachineDefEntry(robotMachineNumber, robotMachineName,
					new MotionExecution.Types.Pos() {X = 0, Y = 0, Z = 0, A = 0, B = 0, C = 0},
					machineType: "#ROBOT");

				// Set internal robot ConfigDatMachine for Relation lookup
				var rd = rrsRobotController.InternalController.GetRobotDescription();
				configDatMachines.Add(new ConfigDatMachine(robotMachineNumber, rd));
			}
			else
			{
				// Bounded by this file's MACHINE_DEF size, so a reference file with fewer entries
				// throws, and reference entries beyond this size are ignored.
				for (int i = 1; i <= machineDef.Id.Indices[0]; i++)
				{
					IKrlArrayInitialization arrayInitializationProjector =
						GetArrayInitialization(projectorModel.DeclarationList, i, "MACHINE_DEF");
					IKrlArrayInitialization arrayInitializationInternal = GetArrayInitialization(DeclarationList, i, "MACHINE_DEF"); 
					string mechTypeStringProjector = GetMechTypeFromMachineDefConstant(arrayInitializationProjector.Constant);

					// Entries marked NONE in the reference stay at the blank value written by the
					// reset loop and get no machine in the list.
					if (mechTypeStringProjector != "NONE")
					{
						// Get other information from machine constant, and set into current config.dat
						int coopKrcIndex = GetCoopKrcIndexFromMachineDefConstant(arrayInitializationProjector.Constant);
						string name = GetNameFromMachineDefConstant(arrayInitializationProjector.Constant);

						IComponentDescription component = GetComponentByCoopIndexAndMechType(
							rrsRobotController.InternalController,
							coopKrcIndex, mechTypeStringProjector, name);

						// Set seeting for Robot ComponentDescription so Relation lookup is possible
						configDatMachines.Add(new ConfigDatMachine(i, component));

						// Rewrite to MCD ConstantAggregate for this machine
						arrayInitializationInternal.Constant = (IKrlConstant) arrayInitializationProjector.Constant.Clone();
					}
				}
			}

			return configDatMachines;
		}

		/// <summary>
		/// Index 1 or lower means the current controller. A higher index n selects cooperating
		/// robot n-2: for example, 3 selects cooperatingRobots[1], and with only one cooperating
		/// robot, 1 &gt; 0 triggers the exception. The component is then found by mechanical type
		/// and name, and null throws.
		/// </summary>
		private IComponentDescription GetComponentByCoopIndexAndMechType(
			TelveVo.Create3D.IRobotController currentController, int coopIndex, string mechType, string name)
		{
			TelveVo.Create3D.IRobotController targetRobotController = currentController;
			IComponentDescription component;
			if (coopIndex > 1)
			{
				var cooperatingRobots = currentController.Node.Component.GetCooperatingRobots();
				var index = coopIndex - 2;
				if (index > cooperatingRobots.Count - 1)
				{
					throw new InvalidOperationException(
						$"No controller found for COOP index {coopIndex} in controller \"{currentController.Name} ({currentController.Node.Name})\".");
				}

				targetRobotController = cooperatingRobots[index].GetRobot().RobotController;
			}

			component = targetRobotController.GetRobotDescription().GetComponentByKssMechType(mechType, name);
			if (component == null)
			{
				throw new InvalidOperationException($"No component found for KRL machine type \"{mechType}\" in controller \"{currentController.Name} ({currentController.Node.Name})\".");
			}

			return component;
		}

		/// <summary>
		/// Replaces the whole MACHINE_DEF[index] constant; the entry must already exist.
		/// </summary>
		private void SetMachineDefEntry(
			int index,
			string name,
			MotionExecution.IPos position,
			string machineType)
		{
			GetArrayInitialization(DeclarationList, index, "MACHINE_DEF").Constant =
				GetMachineDefValue(name, position, machineType);
		}

		/// <summary>
		/// Writes TOOL_DATA, TOOL_NAME, TOOL_TYPE and LOAD_DATA for KRL index index+1. Each lookup
		/// throws inside GetArrayInitialization when the entry is missing.
		/// </summary>
		private void SetToolData(
			int index,
			TelveVo.Create3D.IRobotFrame tool)
		{
			IKrlArrayInitialization toolData = GetArrayInitialization(DeclarationList, index + 1, "TOOL_DATA");
			if (toolData == null)
			{
				throw new InvalidOperationException("Could not find tool data in $config.dat.");
			}

			// The position is rounded to floatDigits before being rendered and reparsed as a KRL
			// aggregate constant.
			var pos = tool.GetPosition().ToKrlPos().Round(floatDigits);
			toolData.Constant = StatementBuilder.CreateConstantAggregate().FromString(pos.ToString()).Build();

			IKrlArrayInitialization toolName = GetArrayInitialization(DeclarationList, index + 1, "TOOL_NAME");
			if (toolName == null)
			{
				throw new InvalidOperationException("Could not find tool names in $config.dat.");
			}

			toolName.Constant = StatementBuilder.CreateConstantString().WithValue(FixToolName(tool.Name)).Build();

			IKrlArrayInitialization toolType = GetArrayInitialization(DeclarationList, index + 1, "TOOL_TYPE");
			if (toolType == null)
			{
				throw new InvalidOperationException("Could not find tool data in $config.dat.");
			}

			toolType.Constant.SetValue(GetKrlIpoMode(tool.IpoMode));

			IKrlArrayInitialization toolLoad = GetArrayInitialization(DeclarationList, index + 1, "LOAD_DATA");
			if (toolLoad == null)
			{
				throw new InvalidOperationException("Could not find load data in $config.dat.");
			}

			// The load aggregate from GetLoad, either real values or the M -1 default, becomes the
			// new LOAD_DATA constant.
			toolLoad.Constant = StatementBuilder.CreateConstantAggregate().FromAggregate(GetLoad(tool)).Build();
		}
	}
}
