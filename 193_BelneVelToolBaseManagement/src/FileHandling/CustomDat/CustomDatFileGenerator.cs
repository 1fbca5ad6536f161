/*
 * Pushes the LdcData of tools, work-piece bases and tool zombies from a Controller model into an
 * ICustomDat, each keyed by the object's Index. WriteModelToFile is the entry point: it checks the
 * firmware version, then writes tools, then work pieces, then zombies. The filtering loops pass on
 * only the objects that the single-object writers accept, since those throw for external tools and
 * for bases that are not work pieces.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.ToolBaseManagement.FileHandling.CustomDat
{
	public class CustomDatFileGenerator
	{
		public void WriteModelToFile(ICustomDat customDateModel, Controller controllerModel)
		{
			// FirmwareVersion is parsed with System.Version, so a string it cannot parse throws,
			// and below 8.3 nothing is written. Example: "8.2.5" is skipped, while "8.3" and
			// "8.3.1" are written.
			if (new Version(controllerModel.DeviceController.FirmwareVersion) >= new Version(8, 3))
			{
				this.WriteTools(customDateModel, controllerModel.Tools);
				this.WriteWorkPieces(customDateModel, controllerModel.Bases);
				this.WriteToolZombies(customDateModel, controllerModel.ToolZombies);
			}
		}

		internal void WriteWorkPieces(ICustomDat customDat, IEnumerable<Base> bases)
		{
			foreach (Base @base in bases)
			{
				if (@base.IsWorkPiece)
				{
					WriteTool(customDat, @base);
				}
			}
		}

		internal void WriteTool(ICustomDat customDat, Tool tool)
		{
			if (tool.IsExternalTool)
			{
				throw new InvalidOperationException("External tools are generated as base. Call WriteBase method instead");
			}
			customDat.SetLdcData(tool.Index, tool.LdcData);
		}

		internal void WriteTool(ICustomDat customDat, Base workPiece)
		{
			if (!workPiece.IsWorkPiece)
			{
				throw new InvalidOperationException("Only work pieces can become a tool");
			}
			customDat.SetLdcData(workPiece.Index, workPiece.LdcData);
		}

		internal void WriteTools(ICustomDat customDat, IList<Tool> tools)
		{
			foreach (Tool t in tools)
			{
				if (!t.IsExternalTool)
				{
					WriteTool(customDat, t);
				}
			}
		}

		internal void WriteToolZombie(ICustomDat customDat, FrameObject zombie)
		{
			customDat.SetLdcData(zombie.Index, zombie.LdcData);
		}

		private void WriteToolZombies(ICustomDat customDat, IList<FrameObject> zombies)
		{
			foreach (FrameObject zombie in zombies)
			{
				WriteToolZombie(customDat, zombie);
			}
		}
	}
}
