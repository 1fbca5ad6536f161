/*
 * Locates option packages on disk by option and version, and lists the packages available there.
 */
using System;
using System.Collections.Generic;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BackupManagerService.Implementation
{
	public interface IOptionPackageRepository
	{
		string OptionPackageDirectory { get; }
		string GetOptionPackageDirectory(OptionData option);
		string GetOptionPackagePath(OptionData option);
		IList<LandaliaOptionPackage> GetOptionPackages();
		string GetVersionFolderName(Version version);
	}
}
