/*
 * Extension that turns a CodeGenerationFilter flag set into calls that switch off the matching
 * stages on a TransformationData. Each set flag triggers its own Suppress call independently, so a
 * combined filter suppresses several stages, and a filter with none of these flags leaves the data
 * unchanged. It returns the same instance, so calls can be chained.
 */
using System;
using LanviTix.ProgrammingCore;
using BelneVel.TransformationService;

namespace LanviTix.ObjectStoreMagic
{
	internal static class TransformationDataExtensions
	{
		/// <summary>
		/// Null data throws before any flag is read. HasFlag is true only when every bit of the
		/// tested flag is set in filter.
		/// </summary>
		public static TransformationData SuppressCodeGeneration(this TransformationData transformationData, CodeGenerationFilter filter)
		{
			if (transformationData == null)
			{
				throw new ArgumentNullException("transformationData");
			}

			if (filter.HasFlag(CodeGenerationFilter.FieldBus))
			{
				transformationData.SuppressFieldBusCodeGeneration();
			}

			if (filter.HasFlag(CodeGenerationFilter.Safety))
			{
				transformationData.SuppressSafetyCodeGeneration();
			}

			if (filter.HasFlag(CodeGenerationFilter.ProCon))
			{
				transformationData.SuppressProConOsCodeGeneration();
			}

			if (filter.HasFlag(CodeGenerationFilter.RoboTeam))
			{
				transformationData.SuppressRoboTeamCodeGeneration();
			}

			if (filter.HasFlag(CodeGenerationFilter.PackageBuilder))
			{
				transformationData.SuppressPackageBuilding();
			}

			if (filter.HasFlag(CodeGenerationFilter.ControllerActivation))
			{
				transformationData.SuppressControllerActivation();
			}

			if (filter.HasFlag(CodeGenerationFilter.MachineData))
			{
				transformationData.SuppressMachineDataCodeGeneration();
			}

			if (filter.HasFlag(CodeGenerationFilter.ToolBase))
			{
				transformationData.SuppressToolBaseCodeGeneration();
			}

			// This flag maps to SuppressFileDelete rather than to a generation stage.
			if (filter.HasFlag(CodeGenerationFilter.DeleteFilesWithNoCodeGeneration))
			{
				transformationData.SuppressFileDelete();
			}

			return transformationData;
		}
	}
}
