/*
 * Compares option packages across the project, the controller and the server. It downloads or
 * uploads the missing ones and moves option histories between a project backup and an option
 * package facade. The missingOptions list passed to UploadMissingOptionHistory must not be null.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Device;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Implementation;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.OnlineServicesFacade;
using JetBrains.Annotations;
using BelneVel.Contracts;

namespace BelneVel.BackupManagerService.Interfaces
{
	public interface IOptionManager
	{
		IList<FullOptionData> DownloadMissingOptions(FullDeviceInfo deviceInfo);
		IEnumerable<FullOptionData> GetMissingOptionsOnController(IEnumerable<IOptionDescription> packagesInProject, IEnumerable<FullOptionData> packagesOnController);
		IEnumerable<FullOptionData> GetMissingOptionsOnServer(IEnumerable<FullOptionData> packagesOnController, IEnumerable<FullOptionData> packagesOnServer);
		IList<FullOptionData> DownloadOptionHistories(string projectBackupPath, ProjectInfo activeProject, IOptionPackageFacade optionPackageFacade, IFileSystemAccess fileSystemAccess, string[] projectFilePathsToIgnore);
		IList<FullOptionData> UploadMissingOptions(string projectFilePath, IOptionPackageFacade optionPackageFacade);
		void UploadMissingOptionHistory(string projectBackupDirectoryPath, IOptionPackageFacade optionPackageFacade, [NotNull] IList<FullOptionData> missingOptions);
	}
}
