/*
 * Fills a config-dat model from a controller model. After a firmware check it clears tool, base
 * and machine data, then writes live tools, live bases, zombie entries and machine definitions, in
 * that fixed order. Each object goes to tool or base slots keyed by its Index, with a type tag of
 * #BASE, #TCP or #NONE. External tools are written into base slots and work-piece bases into tool
 * slots, so the kind-checking write methods throw when called with the wrong kind. Objects without
 * a parent machine get Machine.Empty.
 */
using System;
using System.Collections.Generic;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using Base = BelneVel.ToolBaseManagement.FileHandling.IntermediateModel.Base;

namespace BelneVel.ToolBaseManagement.FileHandling.ConfigDat
{
	public class ConfigDatFileGenerator
	{
		public void WriteModelToFile(IConfigDat configDateModel, Controller controllerModel)
		{
			// Controllers below firmware 8.3 are left untouched, with nothing cleared: "8.2.5"
			// compares lower and returns, while "8.3" proceeds. The Version constructor throws if
			// the firmware string is not a valid version.
			if (new Version(controllerModel.DeviceController.FirmwareVersion) < new Version(8, 3)) return;

			// All three clears run before any write, so every later setter works on cleared tool,
			// base and machine data.
			configDateModel.ClearToolData();
			configDateModel.ClearBaseData();
			configDateModel.ClearMachineData();

			WriteTools(configDateModel, controllerModel.Tools);
			WriteBases(configDateModel, controllerModel.Bases);
			// Zombies are written after live tools and bases, so if one shares an Index with a
			// live entry, its values are the ones set last.
			WriteToolZombies(configDateModel, controllerModel.ToolZombies);
			WriteBaseZombies(configDateModel, controllerModel.BaseZombies);
			WriteMachines(configDateModel, controllerModel.Machines);
		}

		internal void WriteBase(IConfigDat configDat, FrameObject toolOrBase)
		{
			switch (toolOrBase)
			{
				case Tool tool:
					// A non-external tool belongs in a tool slot, where WriteTool tags it #BASE,
					// so it is rejected here.
					if (!tool.IsExternalTool) throw new InvalidOperationException("Only external tools are allowed. Call WriteTool method instead");
					configDat.SetBaseType(toolOrBase.Index, "#TCP");
					break;
				default:
					configDat.SetBaseType(toolOrBase.Index, "#BASE");
					break;
			}

			configDat.SetBaseName(toolOrBase.Index, toolOrBase.Name);
			configDat.SetBaseIdentifier(toolOrBase.Index, toolOrBase.ObjectIdentifier);
			configDat.SetBaseData(toolOrBase.Index, toolOrBase.Frame);
			configDat.SetMachineFrameDat(toolOrBase.Index, toolOrBase.ParentMachine ?? Machine.Empty);
		}

		internal void WriteBases(IConfigDat configDat, IEnumerable<Base> bases)
		{
			foreach (var toolOrBase in bases)
			{
				// Because toolOrBase is typed Base, this resolves to the work-piece overload of
				// WriteTool, which tags the entry #TCP.
				if (toolOrBase.IsWorkPiece)
				{
					WriteTool(configDat, toolOrBase);
				}
				else
				{
					WriteBase(configDat, toolOrBase);
				}
			}
		}

		internal void WriteMachines(IConfigDat configDat, IEnumerable<Machine> allRelevantMachines)
		{
			foreach (var machine in allRelevantMachines)
			{
				configDat.SetMachineDef(machine.Index, machine);
			}
		}

		internal void WriteTool(IConfigDat configDat, Tool tool)
		{
			if (tool.IsExternalTool) throw new InvalidOperationException("External tools are generated as base. Call WriteBase method instead");

			configDat.SetToolName(tool.Index, tool.Name);
			configDat.SetToolIdentifier(tool.Index, tool.ObjectIdentifier);
			configDat.SetToolType(tool.Index, "#BASE");
			configDat.SetToolData(tool.Index, tool.Frame);
			configDat.SetToolLoadData(tool.Index, tool.LoadData);
			configDat.SetMachineToolDat(tool.Index, tool.ParentMachine ?? Machine.Empty);
		}

		internal void WriteTool(IConfigDat configDat, Base workPiece)
		{
			if (!workPiece.IsWorkPiece) throw new InvalidOperationException("Only work pieces can become a tool");

			configDat.SetToolName(workPiece.Index, workPiece.Name);
			configDat.SetToolIdentifier(workPiece.Index, workPiece.ObjectIdentifier);
			configDat.SetToolType(workPiece.Index, "#TCP");
			configDat.SetToolData(workPiece.Index, workPiece.Frame);
			configDat.SetToolLoadData(workPiece.Index, workPiece.LoadData);
			configDat.SetMachineToolDat(workPiece.Index, workPiece.ParentMachine ?? Machine.Empty);
		}

		internal void WriteTools(IConfigDat configDat, IList<Tool> tools)
		{
			foreach (var tool in tools)
			{
				if (!tool.IsExternalTool)
				{
					WriteTool(configDat, tool);
				}
				else
				{
					WriteBase(configDat, tool);
				}
			}
		}

		/// <summary>
		/// Unlike WriteBaseZombie, no machine association is written for tool zombies; only name,
		/// identifier, frame, load data and the #NONE type are set.
		/// </summary>
		internal void WriteToolZombie(IConfigDat configDat, FrameObject zombie)
		{
			configDat.SetToolName(zombie.Index, zombie.Name);
			configDat.SetToolIdentifier(zombie.Index, zombie.ObjectIdentifier);
			configDat.SetToolData(zombie.Index, zombie.Frame);
			configDat.SetToolLoadData(zombie.Index, zombie.LoadData);
			configDat.SetToolType(zombie.Index, "#NONE");
		}

		internal void WriteBaseZombie(IConfigDat configDat, FrameObject zombie)
		{
			configDat.SetBaseName(zombie.Index, zombie.Name);
			configDat.SetBaseIdentifier(zombie.Index, zombie.ObjectIdentifier);
			configDat.SetBaseData(zombie.Index, zombie.Frame);
			configDat.SetBaseType(zombie.Index, "#NONE");
			configDat.SetMachineFrameDat(zombie.Index, zombie.ParentMachine ?? Machine.Empty);
		}

		private void WriteToolZombies(IConfigDat configDat, IList<FrameObject> zombies)
		{
			foreach (var zombie in zombies)
			{
				WriteToolZombie(configDat, zombie);
			}
		}

		private void WriteBaseZombies(IConfigDat configDat, IList<FrameObject> zombies)
		{
			foreach (var zombie in zombies)
			{
				WriteBaseZombie(configDat, zombie);
			}
		}
	}
}
