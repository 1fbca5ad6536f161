/*
 * Plain data carriers passed along the external tool chain. OptionExternalToolExecution is
 * produced by the option analyzer, and OptionAnalyzedExternalToolExecution pairs it with its
 * analyzed MSI data. OptionMsiExecutionContainer collects the MsiExecution steps kept for one tool
 * at one execution time.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
using System.Collections.Generic;
#pragma warning disable 1591
using Atoms.Device;
using OptionPackage.ExternalTools;

public class MsiExecution
{
	public string Arguments { get; set; }

	public MsiInstallationAction MsiInstallationAction { get; set; }

	public string Path { get; set; }

	public string RelativeStartup { get; set; }
}

public class OptionAnalyzedExternalToolExecution
{
	/// <summary>
	/// This list is get-only and starts out empty, so producers fill it with Add instead of
	/// replacing it.
	/// </summary>
	public IList<AnalyzedExternalToolExecutionData> AnalyzedExternalToolExecutionData { get; } =
		new List<AnalyzedExternalToolExecutionData>();

	public OptionExternalToolExecution Execution { get; set; }
}

public class OptionExternalToolExecution
{
	public string ExternalToolExecutionDirectory { get; set; }

	public ExternalToolMetaData ExternalToolMetaData { get; set; }

	public OptionPackage.InstallationAction InstallationAction { get; set; }

	public int OptionDependencyLevel { get; set; }

	public IOptionDescription OptionDescription { get; set; }
}

public class OptionMsiExecutionContainer
{
	public string ExecutionDirectory { get; set; }

	public ExternalToolExecutionTime ExternalToolExecutionTime { get; set; }

	public string ExternalToolName { get; set; }

	public OptionPackage.InstallationAction InstallationAction { get; set; }

	/// <summary>
	/// This list is get-only and starts out empty. The container creator appends steps to it, and a
	/// container whose list stays empty is never returned.
	/// </summary>
	public IList<MsiExecution> MsiExecutions { get; } = new List<MsiExecution>();

	public int OptionDependencyLevel { get; set; }

	public IOptionDescription OptionDescription { get; set; }
}
#pragma warning restore 1591
}
