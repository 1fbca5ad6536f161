/*
 * Checks the option packages marked for adding before installation. Each package file must exist,
 * and if its extracted content has a CD.MD5 file, it must also pass the MD5 check against its
 * catalog's option description. Problems are collected per option instead of being thrown at once,
 * so a single InstallerException at the end reports every failing option together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Helper;

namespace BelneVel.DeploymentPackage.Installer
{
    internal static class Md5Validator
    {
        internal static void Validate(IEnumerable<OptionData> markedOptionsToAdd, IOptionPackageAccess optionPackageAccess, IProjectAccess projectAccess, IFileSystemAccess fileSystemAccess)
        {
            var md5ValidationErrorMessages = new List<String>();
            foreach (var optionData in markedOptionsToAdd)
            {
                // The package is expected at OptionPackageDirectory\Name\Name.kop, so an option
                // named Foo is looked up as ...\Foo\Foo.kop.
                var filePath = Path.Combine(optionPackageAccess.OptionPackageDirectory, Path.Combine(optionData.Name, optionData.Name + ".kop"));
                // A missing package is recorded as not available, and the remaining checks for
                // that option are skipped.
                if (!File.Exists(filePath))
                {
                    var messageInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.Installer, ErrorCode.UnableToInstallRequiredOptionIsNotAvailable, optionData.Name);
                    md5ValidationErrorMessages.Add(messageInfo.Message);
                    continue;
                }

                // Each package is unpacked into its own fresh temp folder with the KOP_ prefix, so
                // the contents of different options do not mix.
                var extractedPath = TempPathHelper.GetNewTempFolderPath("KOP_");
                optionPackageAccess.ExtractAllFile(filePath, extractedPath);

                // Packages whose extracted content has no CD.MD5 file pass without any hash check.
                if (fileSystemAccess.FileExists(extractedPath + @"\CD.MD5"))
                {
                    var optionCatalogStoreCache = new OptionCatalogStoreCache(projectAccess.ObjectStoreManager);
                    using (var optionCatalog = optionCatalogStoreCache.LoadCatalog(filePath))
                    {
                        var md5ValidationItem = optionPackageAccess.CheckMd5(fileSystemAccess, optionCatalog.OptionDescription, extractedPath);
                        // Any result that comes after Valid in the enum counts as a failure, and
                        // the helper turns it into a message naming the option and the affected
                        // files.
                        if (md5ValidationItem.ValidationResult > ValidationResult.Valid)
                        {
                            var formattingMessage = Md5ValidationHelper.GetValidationMessage(md5ValidationItem.ValidationResult, optionData.Name, md5ValidationItem.FilePaths);
                            md5ValidationErrorMessages.Add(formattingMessage);
                        }
                    }
                }
            }

            if (md5ValidationErrorMessages.Any())
            {
                Md5FailedThrowException(md5ValidationErrorMessages);
            }
        }

        private static void Md5FailedThrowException(IEnumerable<string> formattedMessage)
        {
            // All collected messages are passed as format arguments to one Md5HashError info,
            // which is logged and then thrown.
            var message = ErrorHelper.CreateErrorInfo(ExceptionSource.Installer, ErrorCode.Md5HashError, formattedMessage.ToArray());
            PackageInstallationLogger.WriteError(message.Message, 460);
            throw new InstallerException(message, null);
        }
    }
}
