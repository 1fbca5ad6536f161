/*
 * Decides which MSI installs and uninstalls actually run and packs the surviving steps into one
 * container per analyzed tool execution and execution time. Entries are grouped by MSI upgrade
 * code so that each entry can be checked against the others of the same software package. An
 * install is dropped when a newer version of the package is installed elsewhere, or when the same
 * product code is also uninstalled. An uninstall is dropped when the same product code is also
 * installed, or when a newer version is installed. Containers for BeforeOptionSetup precede those
 * for AfterOptionSetup, and containers left with no steps are omitted.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtil.ExtensionMethods;
using Implementation;
using OptionPackage.ExternalTools;

public class MsiExecutionContainerCreator : IMsiExecutionContainerCreator
{
	/// <summary>
	/// An option Update becomes an MSI Update and everything else becomes Install. Only
	/// Install-type entries reach this method.
	/// </summary>
	private static MsiExecution CreateInstallMsiExecution(
		OptionAnalyzedExternalToolExecution optionAnalyzedExternalToolExecution,
		AnalyzedExternalToolExecutionData executionData)
	{
		var msiInstallationAction = MsiInstallationAction.Install;
		if (optionAnalyzedExternalToolExecution.Execution.InstallationAction == OptionPackage.InstallationAction.Update)
		{
			msiInstallationAction = MsiInstallationAction.Update;
		}

		var msiExecution = new MsiExecution
		{
			RelativeStartup = executionData.ExternalToolExecutionMetaData.Startup,
			Path = executionData.SetupPath,
			Arguments = executionData.ExternalToolExecutionMetaData.Arguments,
			MsiInstallationAction = msiInstallationAction
		};
		return msiExecution;
	}

	/// <summary>
	/// Creates an empty container for one tool at one execution time. MSI steps are added to it
	/// afterwards, and the caller discards it if it stays empty.
	/// </summary>
	private static OptionMsiExecutionContainer CreateMsiExecutionContainerFor(ExternalToolExecutionTime executionTime,
		OptionAnalyzedExternalToolExecution optionAnalyzedExternalToolExecution)
	{
		return new OptionMsiExecutionContainer
		{
			ExternalToolExecutionTime = executionTime,
			ExecutionDirectory = optionAnalyzedExternalToolExecution.Execution.ExternalToolExecutionDirectory,
			ExternalToolName = optionAnalyzedExternalToolExecution.Execution.ExternalToolMetaData.Name,
			OptionDescription = optionAnalyzedExternalToolExecution.Execution.OptionDescription,
			InstallationAction = optionAnalyzedExternalToolExecution.Execution.InstallationAction,
			OptionDependencyLevel = optionAnalyzedExternalToolExecution.Execution.OptionDependencyLevel
		};
	}

	/// <summary>
	/// Example: package U has option A installing product P1 at version 1.0, option B installing P2
	/// at 2.0, and option C uninstalling P1. A's install sees B's newer install and is dropped. C's
	/// uninstall sees A installing the same P1 and is dropped. B's install finds no newer install
	/// and no uninstall of P2, so it runs.
	/// </summary>
	private static IEnumerable<OptionMsiExecutionContainer> CreateMsiExecutionContainersFor(
		ICollection<OptionAnalyzedExternalToolExecution> analyzedExecutions, ExternalToolExecutionTime executionTime)
	{
		// The grouping spans entries of every execution time, so a BeforeOptionSetup decision also
		// considers AfterOptionSetup entries of the same package. Entries without an upgrade code
		// are left out and never compete with anything.
		Dictionary<Guid, List<AnalyzedExternalToolExecutionData>> msiExecutionsForSameSoftwarePackage =
			analyzedExecutions
			.SelectMany(a => a.AnalyzedExternalToolExecutionData)
			.Where(exe => exe.MsiInformation.UpgradeCode != Guid.Empty)
			.GroupBy(x => x.MsiInformation.UpgradeCode)
			.ToDictionary(k => k.Key, grouping => grouping.ToList());

		foreach (OptionAnalyzedExternalToolExecution optionAnalyzedExternalToolExecution in analyzedExecutions)
		{
			OptionMsiExecutionContainer msiExecution =
				CreateMsiExecutionContainerFor(executionTime, optionAnalyzedExternalToolExecution);

			foreach (AnalyzedExternalToolExecutionData executionData in optionAnalyzedExternalToolExecution
				.AnalyzedExternalToolExecutionData)
			{
				if (executionData.ExternalToolExecutionMetaData.ExecutionTime != executionTime)
				{
					continue;
				}

				// The lookup cannot miss, because every non-empty upgrade code here was grouped
				// from the same collection. The entry itself is excluded so it is not compared
				// against itself. An empty upgrade code gives an empty list, so that entry always
				// runs.
				List<AnalyzedExternalToolExecutionData> otherExecutionsForThisSoftwarePackage =
					executionData.MsiInformation.UpgradeCode != Guid.Empty
						? msiExecutionsForSameSoftwarePackage[executionData.MsiInformation.UpgradeCode].Where(x => x != executionData).ToList()
						: new  List<AnalyzedExternalToolExecutionData>();

				// Only Install entries with a strictly higher product version count here; an
				// Uninstall of a newer version does not.
				bool newerVersionWillBeInstalled = otherExecutionsForThisSoftwarePackage.Any(
					x => x.MsiInformation.ProductVersion > executionData.MsiInformation.ProductVersion &&
					     x.ExternalToolExecutionMetaData.Type == ExternalToolExecutionType.Install);

				switch (executionData.ExternalToolExecutionMetaData.Type)
				{
					case ExternalToolExecutionType.Install:
						var sameVersionWillBeUninstalled =
							HasSameVersionWithType(ExternalToolExecutionType.Uninstall,
								otherExecutionsForThisSoftwarePackage, executionData);

						// Example: installs of versions 1.0 and 2.0 share an upgrade code. Only
						// 2.0 is installed, because 1.0 sees a newer install.
						bool install = !sameVersionWillBeUninstalled && !newerVersionWillBeInstalled;
						LogMsiAnalyzeValues(optionAnalyzedExternalToolExecution, executionData,
							newerVersionWillBeInstalled, sameVersionWillBeUninstalled, "installed", install);
						if (install)
						{
							MsiExecution msi = CreateInstallMsiExecution(optionAnalyzedExternalToolExecution, executionData);
							msiExecution.MsiExecutions.Add(msi);
						}
						break;

					case ExternalToolExecutionType.Uninstall:
						var sameVersionWillBeInstalled =
							HasSameVersionWithType(ExternalToolExecutionType.Install,
								otherExecutionsForThisSoftwarePackage, executionData);
						// When the uninstall is dropped, the matching or newer install step is
						// left to carry the package.
						bool uninstall = !sameVersionWillBeInstalled && !newerVersionWillBeInstalled;
						LogMsiAnalyzeValues(optionAnalyzedExternalToolExecution, executionData,
							newerVersionWillBeInstalled, sameVersionWillBeInstalled, "uninstalled", uninstall);
						if (uninstall)
						{
							msiExecution.MsiExecutions.Add(CreateUninstallMsiExecution(executionData));
						}
						break;

					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			// Tools whose steps were all filtered out, or that had no entries at this execution
			// time, produce no container.
			if (msiExecution.MsiExecutions.Any())
			{
				yield return msiExecution;
			}
		}
	}

	/// <summary>
	/// Copies the same fields as the install case but always sets Uninstall, whatever the option's
	/// installation action is.
	/// </summary>
	private static MsiExecution CreateUninstallMsiExecution(AnalyzedExternalToolExecutionData executionData)
	{
		var msiExecution = new MsiExecution
		{
			RelativeStartup = executionData.ExternalToolExecutionMetaData.Startup,
			Path = executionData.SetupPath,
			Arguments = executionData.ExternalToolExecutionMetaData.Arguments,
			MsiInstallationAction = MsiInstallationAction.Uninstall,
		};
		return msiExecution;
	}

	/// <summary>
	/// Same version here means the same product code, not equal ProductVersion values.
	/// </summary>
	private static bool HasSameVersionWithType(ExternalToolExecutionType executionType,
		IEnumerable<AnalyzedExternalToolExecutionData> otherExecutionsForThisSoftwarePackage,
		AnalyzedExternalToolExecutionData executionData)
	{
		return otherExecutionsForThisSoftwarePackage.Any(x =>
			x.MsiInformation.ProductCode == executionData.MsiInformation.ProductCode &&
			x.ExternalToolExecutionMetaData.Type == executionType);
	}

	/// <summary>
	/// The fourth flag holds whichever opposite-type check the caller ran. For an install, for
	/// example, it reports whether the same product is being uninstalled.
	/// </summary>
	private static void LogMsiAnalyzeValues(
		OptionAnalyzedExternalToolExecution optionAnalyzedExternalToolExecution,
		AnalyzedExternalToolExecutionData executionData, bool newerVersionWillBeInstalled, bool sameVersionWillBeInstalled,
		string installLabel, bool installValue)
	{
		string optionMetaData = optionAnalyzedExternalToolExecution.Execution.OptionDescription.Identifier + " V" +
				optionAnalyzedExternalToolExecution.Execution.OptionDescription.MinVersion.NormalizeVersion().ToString(3);
		string analyzeTool = $"Analyse tool '{optionMetaData}\\{optionAnalyzedExternalToolExecution.Execution.ExternalToolMetaData.Name}\\{executionData.ExternalToolExecutionMetaData.Startup}': ";

		PackageInstallationLogger.WriteInfo(
			$"[{nameof(ExternalToolInstaller)}] {analyzeTool} newer version={newerVersionWillBeInstalled}, same version={sameVersionWillBeInstalled}, will be {installLabel}={installValue}",
			0);
	}

	/// <summary>
	/// An analyzed execution that has entries at both execution times yields two separate
	/// containers.
	/// </summary>
	public IList<OptionMsiExecutionContainer> CreateMsiExecutionContainers(
		ICollection<OptionAnalyzedExternalToolExecution> analyzedExecutions)
	{
		var executionContainer = new List<OptionMsiExecutionContainer>();
		executionContainer.AddRange(CreateMsiExecutionContainersFor(analyzedExecutions,
			ExternalToolExecutionTime.BeforeOptionSetup));
		executionContainer.AddRange(CreateMsiExecutionContainersFor(analyzedExecutions,
			ExternalToolExecutionTime.AfterOptionSetup));

		return executionContainer;
	}
}
}
