/*
 * Builds install actions for the external tools of option packages.
 * CreateExternalToolInstallActions first asks the gate keeper whether the installation source may
 * run tools at all. It then passes the containers through a fixed chain: the option analyzer picks
 * the tool executions, the tool analyzer enriches them, the MSI container creator decides which
 * MSI steps survive, and the action creator turns those into InstallAction objects.
 * CreateCertificatesAction separately yields certificate-registration actions for containers that
 * are being installed or updated.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
using System;
using System.Collections.Generic;
using System.Linq;
using Atoms.Device;
using JetBrains.Annotations;
using OptionPackage;
using OptionPackage.Actions;
using OptionPackage.Common;
using OptionPackage.ExternalTools;

public class ExternalToolInstaller : IExternalToolInstaller
{
	private readonly IExternalToolActionCreator externalToolActionCreator;
	private readonly IExternalToolAnalyzer externalToolAnalyzer;
	private readonly IExternalToolGateKeeper externalToolGateKeeper;
	private readonly IExternalToolOptionAnalyzer externalToolOptionAnalyzer;
	private readonly IMsiExecutionContainerCreator msiExecutionContainerCreator;

	/// <summary>
	/// Every dependency is mandatory. A null argument throws ArgumentNullException naming that
	/// argument, before any field is assigned.
	/// </summary>
	public ExternalToolInstaller([NotNull] IExternalToolGateKeeper externalToolGateKeeper,
		[NotNull] IExternalToolOptionAnalyzer externalToolOptionAnalyzer,
		[NotNull] IExternalToolAnalyzer externalToolAnalyzer,
		[NotNull] IExternalToolActionCreator externalToolActionCreator,
		[NotNull] IMsiExecutionContainerCreator msiExecutionContainerCreator)
	{
		if (externalToolGateKeeper == null)
		{
			throw new ArgumentNullException(nameof(externalToolGateKeeper));
		}

		if (externalToolOptionAnalyzer == null)
		{
			throw new ArgumentNullException(nameof(externalToolOptionAnalyzer));
		}

		if (externalToolAnalyzer == null)
		{
			throw new ArgumentNullException(nameof(externalToolAnalyzer));
		}

		if (externalToolActionCreator == null)
		{
			throw new ArgumentNullException(nameof(externalToolActionCreator));
		}

		if (msiExecutionContainerCreator == null)
		{
			throw new ArgumentNullException(nameof(msiExecutionContainerCreator));
		}

		this.externalToolGateKeeper = externalToolGateKeeper;
		this.externalToolOptionAnalyzer = externalToolOptionAnalyzer;
		this.externalToolAnalyzer = externalToolAnalyzer;
		this.externalToolActionCreator = externalToolActionCreator;
		this.msiExecutionContainerCreator = msiExecutionContainerCreator;
	}

	/// <summary>
	/// This is an iterator, so nothing runs until the result is enumerated, not even the reads of
	/// the handler's context. Uninstallation containers are skipped. Each remaining container gets
	/// its own logger and target provider, while all of them share the same CPC checker and process
	/// starter.
	/// </summary>
	public IEnumerable<InstallAction> CreateCertificatesAction(IEnumerable<IKopFileContainer> kopFileContainers,
		IOptionActionHandler optionActionHandler)
	{
		ILandaliaCpcChecker landaliaCpcChecker = optionActionHandler.OptionActionOperationContext.LandaliaCpcChecker;
		IProcessStarter processStarter = optionActionHandler.OptionActionOperationContext.ProcessStarter;

		foreach (IKopFileContainer container in kopFileContainers.Where(IsInstallationOrUpdate))
		{
			Logging.IOptionInstallationLogger logger =
				optionActionHandler.OptionInstallationLoggerFactory.GetLoggerInstance(container.Option,
					container.InstallationAction);
			var kopFileTargetProvider =
				new KopFileTargetProvider(container, landaliaCpcChecker, new UserFileTargetProvider());
			IEnumerable<InstallAction> registerCertificatesActions =
				InstallOptionAction.CreateRegisterCertificatesActions(container, kopFileTargetProvider, landaliaCpcChecker,
					processStarter, logger);
			foreach (InstallAction installAction in registerCertificatesActions)
			{
				yield return installAction;
			}
		}
	}

	/// <summary>
	/// This is not an iterator, so the gate check, the option analysis and the MSI container
	/// creation all run at the moment of the call.
	/// </summary>
	public IEnumerable<InstallAction> CreateExternalToolInstallActions(InstallationSource source,
		IEnumerable<IKopFileContainer> containers, bool isKrcRunning, IOptionActionHandler optionActionHandler)
	{
		// A refused source returns an empty sequence rather than null, so callers can enumerate
		// the result without checking it.
		if (!this.externalToolGateKeeper.IsExternalToolExecutionAllowed(source))
		{
			Implementation.PackageInstallationLogger.WriteInfo(
				$"[{nameof(ExternalToolGateKeeper)}] External tool execution is not allowed for source '{source}'", 0);
			return Enumerable.Empty<InstallAction>();
		}

		// ToList forces the lazy option analyzer to run here, so an unknown installation action
		// surfaces as an exception from this call.
		List<OptionExternalToolExecution> optionExternalToolExecutions =
			this.externalToolOptionAnalyzer.GetExecutions(containers, isKrcRunning).ToList();
		IEnumerable<OptionAnalyzedExternalToolExecution> analyzedExternalToolExecution =
			this.externalToolAnalyzer.GetAnalyzedExecutions(optionExternalToolExecutions);

		// The analyzed executions are materialized because the creator takes an ICollection and
		// walks it several times.
		IList<OptionMsiExecutionContainer> optionMsiExecutionContainers = this.msiExecutionContainerCreator
			.CreateMsiExecutionContainers(analyzedExternalToolExecution.ToList());

		Implementation.PackageInstallationLogger.WriteInfo(
			$"[{nameof(ExternalToolGateKeeper)}] External tool execution will be created for source '{source}'", 0);
		return this.externalToolActionCreator.CreateInstallActions(optionMsiExecutionContainers, optionActionHandler);
	}

	/// <summary>
	/// Only Installation and Update match; any other action, such as Uninstallation, gets no
	/// certificate actions.
	/// </summary>
	private static bool IsInstallationOrUpdate(IKopFileContainer container)
	{
		return container.InstallationAction == InstallationAction.Installation ||
				container.InstallationAction == InstallationAction.Update;
	}
}
}
