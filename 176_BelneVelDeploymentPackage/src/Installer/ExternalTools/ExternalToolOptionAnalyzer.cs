/*
 * Turns kop file containers into per-tool execution records. Installation and Update select a
 * tool's controller executions of type Install, while Uninstallation selects those of type
 * Uninstall. Each tool is copied with only its matching executions. A tool with no match becomes
 * null and is skipped, so only tools with work to do produce records. Everything is evaluated
 * lazily.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
using System;
using System.Collections.Generic;
using System.Linq;
using OptionPackage;
using OptionPackage.ExternalTools;

public class ExternalToolOptionAnalyzer : IExternalToolOptionAnalyzer
{
	/// <summary>
	/// Returns null when no execution matched, which tells the caller to skip the tool. Otherwise
	/// it returns a new metadata object that copies Comment, IncludeFolder and Name and holds only
	/// the filtered executions; the input object is not modified.
	/// </summary>
	private static ExternalToolMetaData CreateCopyOfExternalTool(
		ExternalToolMetaData externalToolMetaData,
		List<BaseExternalToolExecutionMetaData> baseExternalToolExecutionMetaDatas)
	{
		return !baseExternalToolExecutionMetaDatas.Any()
			? null
			: new ExternalToolMetaData
			{
				Comment = externalToolMetaData.Comment,
				ExternalToolExecutions = baseExternalToolExecutionMetaDatas,
				IncludeFolder = externalToolMetaData.IncludeFolder,
				Name = externalToolMetaData.Name,
			};
	}

	/// <summary>
	/// Lazily yields one record per tool that kept at least one matching execution. Each record is
	/// stamped with the container's option, its dependency level and the execution directory the
	/// container resolves for that tool.
	/// </summary>
	private static IEnumerable<OptionExternalToolExecution> CreateOptionExternalToolExecutions(
		IKopFileContainer kopFileContainer, InstallationAction installationAction,
		ExternalToolExecutionType externalToolExecutionType)
	{
		IEnumerable<ExternalToolMetaData> fittingControllerExternalTools =
			GetFittingControllerExternalTools(kopFileContainer.ExternalTools, externalToolExecutionType);

		foreach (ExternalToolMetaData externalToolMetaData in fittingControllerExternalTools)
		{
			// Null comes from CreateCopyOfExternalTool when the tool had no matching controller
			// execution.
			if (externalToolMetaData == null)
			{
				continue;
			}

			string executionDirectory = kopFileContainer.GetExecutionDirectory(externalToolMetaData);
			var optionExternalToolExecution = new OptionExternalToolExecution
			{
				InstallationAction = installationAction,
				ExternalToolMetaData = externalToolMetaData,
				OptionDependencyLevel = kopFileContainer.OptionDependencyLevel,
				OptionDescription = kopFileContainer.Option,
				ExternalToolExecutionDirectory = executionDirectory
			};

			yield return optionExternalToolExecution;
		}
	}

	/// <summary>
	/// Keeps only controller executions of the requested type and drops every other execution kind.
	/// Example: a tool with a controller Install, a controller Uninstall and a non-controller
	/// Install, filtered for Install, yields a copy holding just the first one. The Cast restores
	/// the base element type that the metadata list expects.
	/// </summary>
	private static IEnumerable<ExternalToolMetaData> GetFittingControllerExternalTools(
		IEnumerable<ExternalToolMetaData> externalToolMetaData, ExternalToolExecutionType externalToolExecutionType)
	{
		foreach (ExternalToolMetaData toolMetaData in externalToolMetaData)
		{
			List<BaseExternalToolExecutionMetaData> baseExternalToolExecutionMetaDatas =
				toolMetaData.ExternalToolExecutions.OfType<ControllerExternalToolExecutionMetaData>()
					.Where(baseExternalToolExecutionMetaData =>
						baseExternalToolExecutionMetaData.Type == externalToolExecutionType).Cast<BaseExternalToolExecutionMetaData>()
					.ToList();
			yield return CreateCopyOfExternalTool(toolMetaData, baseExternalToolExecutionMetaDatas);
		}
	}

	/// <summary>
	/// Null or empty input yields nothing. Update reuses the Install executions, so an updated
	/// option runs the same tools as a fresh install. An unrecognised action throws
	/// ArgumentOutOfRangeException during enumeration, after the records of earlier containers have
	/// already been yielded.
	/// </summary>
	public IEnumerable<OptionExternalToolExecution> GetExecutions(IEnumerable<IKopFileContainer> containers,
		bool isKrcRunning)
	{
		if (containers == null)
		{
			yield break;
		}

		if (!containers.Any())
		{
			yield break;
		}

		List<IKopFileContainer> kopFileContainers = containers.ToList();
		foreach (IKopFileContainer kopFileContainer in kopFileContainers)
		{
			InstallationAction installationAction = kopFileContainer.InstallationAction;
			switch (installationAction)
			{
				case InstallationAction.Installation:
					foreach (OptionExternalToolExecution optionExternalToolExecution in
						CreateOptionExternalToolExecutions(kopFileContainer, installationAction,
							ExternalToolExecutionType.Install))
					{
						yield return optionExternalToolExecution;
					}
					break;

				case InstallationAction.Uninstallation:
					foreach (OptionExternalToolExecution optionExternalToolExecution in
						CreateOptionExternalToolExecutions(kopFileContainer, installationAction,
							ExternalToolExecutionType.Uninstall))
					{
						yield return optionExternalToolExecution;
					}
					break;

				case InstallationAction.Update:
					foreach (OptionExternalToolExecution optionExternalToolExecution in
						CreateOptionExternalToolExecutions(kopFileContainer, installationAction,
							ExternalToolExecutionType.Install))
					{
						yield return optionExternalToolExecution;
					}
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
}
