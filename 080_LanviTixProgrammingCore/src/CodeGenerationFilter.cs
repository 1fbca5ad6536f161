using System;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// Defines the filter mode when code generation is requested.
	/// </summary>
	[Flags]
	public enum CodeGenerationFilter
	{
		/// <summary>
		/// No code generation filter.
		/// </summary>
		None = 0,
		/// <summary>
		/// Filter all FID code generation kinds (PMC_FID_CONT.SRC, PMC_FID_CONT.DAT, PMC_FID_INIT.SRC, PMC_FID_INIT.DAT)
		/// </summary>
		FieldBus = 1,
		/// <summary>
		/// Filter all SEM code generation kinds.
		/// </summary>
		Safety = 2,
		/// <summary>
		/// Filter all ProConOs code generation kinds.
		/// </summary>
		ProConOs = 4,
		/// <summary>
		/// Filter all RoboTeam code generation kinds.
		/// </summary>
		RoboTeam = 8,
		/// <summary>
		/// Filter all generations with compiling the generated code like DAT files.
		/// </summary>
		PackageBuilding = 16,
		/// <summary>
		/// Filter generation for module controller activation.
		/// </summary>
		ControllerActivation = 32,
		/// <summary>
		/// Filter generation of machine data.
		/// </summary>
		MachineData = 64,
		/// <summary>
		/// Filter generation of tool and base data.
		/// </summary>
		ToolBase = 128,
		/// <summary>
		/// Filter the file deletion of statements.
		/// </summary>
		FileDelete = 256,
		// Names used by the ObjectStoreMagic code (105).
		ProCon = ProConOs,
		PackageBuilder = PackageBuilding,
		DeleteFilesWithNoCodeGeneration = FileDelete,
		// Names used by the Mada service (009): the robot data are the machine data; the cell, the
		// inputs, the envelope, the monitor data and the connection each take a value of their own.
		CreateRobotData = MachineData,
		CreateBuildCell = 512,
		CreateInput = 1024,
		CreateBuildEnvelope = 2048,
		CreateBuildMonitorData = 4096,
		CreateConnect = 8192,
	}
}
