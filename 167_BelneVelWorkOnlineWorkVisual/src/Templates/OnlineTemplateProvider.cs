/*
 * Builds templates from a controller's file system for an insertion context. The public entry
 * builds device info and remote registry and file facades from the context. The facade overload
 * reads the installation directory and the template subkeys from the controller's registry. Each
 * subkey's default value gives a folder and name prefix, and the matching files become one
 * template. Templates with a KRL file become KrlTemplate, the rest GenericTemplate. Registry
 * failures on the installation directory or the subkey list surface as
 * TemplateSourceNotAvailableException; a failure on a single subkey is logged and that subkey is
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BelneVel.AFApplicationCore;
using BelneVel.Contracts.RegistryAccess;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade;
using BelneVel.Templates;
using Path = System.IO.Path;

namespace BelneVel.WorkOnlineWorkVisual.Templates
{
    /// <summary>
    /// Provides templates available for the controller at the insertion context
    /// via the controller's file system.
    /// </summary>
    public class OnlineTemplateProvider : ITemplateProvider
    {
        /// <summary>
        /// Used only to log template keys that are skipped after a communication fault.
        /// </summary>
        private readonly DebugLogger debugInfo =
            new DebugLogger(
                "BelneVel.WorkOnlineWorkVisual.Templates",
                0,
                TraceEventType.Information,
                "OnlineTemplateProvider",
                0);

        private const string DefaultKrcInstallationDir = "C:\\KRC";

        private const string InstallationDirPlaceholder = "%InstallationDir%";
        private const string InstallationDirRegistryKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\BelneVel GmbH\\Version\\InstallationDir";
        private const string TemplatesRegistryKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\BelneVel GmbH\\LANDALIA BOF\\OCX Control's\\FileHandler\\Template";

        /// <inheritdoc />
        public IEnumerable<ITemplate> GetTemplates(InsertionContext context)
        {
            // Without a controller id no facades are built and an empty list is returned.
            if (string.IsNullOrEmpty(context.ControllerId))
            {
                return new List<ITemplate>();
            }

            var deviceInfo = GetDeviceInfo(context);

            var registryFacade = new RegistryAccessFacade(deviceInfo, TheApplication.GetService<ICredentialProvider>());
            var fileHandlingFacade = new FileHandlingFacade(deviceInfo, TheApplication.GetService<ICredentialProvider>());

            // The overload is an iterator, so the registry and file calls, and their exceptions,
            // run only when the caller enumerates the result.
            return GetTemplates(context, registryFacade, fileHandlingFacade);
        }

        /// <summary>
        /// Produces a collection of templates.
        /// </summary>
        /// <param name="context">The context to use.</param>
        /// <param name="registryFacade">The registry facade.</param>
        /// <param name="fileHandlingFacade">The file handling facade.</param>
        /// <returns><see cref="ITemplate"/>. Might be empty.</returns>
        /// <remarks>This method creates one <see cref="ITemplate"/> per registry sub key.
        /// Every folder might contain several files for one module file (e.g. *.dat and *.src),
        /// all files of one template are added to the template.</remarks>
        public IEnumerable<ITemplate> GetTemplates(InsertionContext context, IRegistryAccessFacade registryFacade, IFileHandlingFacade fileHandlingFacade)
        {
            //find folder path and installation dir
            string installationDir = GetKrcInstallationDir(registryFacade);

            string[] templates;
            try
            {
                // A null subkey array becomes empty, so a key without subkeys yields no templates
                // instead of failing.
                templates = registryFacade.GetSubKeys(TemplatesRegistryKey) ?? Enumerable.Empty<string>().ToArray();
            }
            catch (OnlineServiceFaultException ex)
            {
                throw new TemplateSourceNotAvailableException("Error while getting available templates from the controller's registry. Communication failed or registry key does not exist.", ex);
            }

            foreach (var regKey in templates ?? Array.Empty<string>())
            {
                // After file lookup, a key with no files yields nothing; otherwise any file that
                // KrlTemplate.IsKrlFile accepts makes it a KrlTemplate, else a GenericTemplate.
                List<ITemplateFile> templateFiles;

                try
                {
                    templateFiles = GetTemplateFiles(registryFacade, fileHandlingFacade, regKey, installationDir);
                }
                catch (OnlineServiceFaultException ex)
                {
                    // The fault is logged with the controller address, type and version, and only
                    // this key is skipped.
                    debugInfo.WriteInfo($"Error occured while getting template files from controller {context.BaseAddress}, " +
                        $" {context.ControllerType} {context.ControllerVersion}.");
                    debugInfo.WriteInfo(ex.ToString());
                    continue;
                }
                // template is created only if some files exist for the target (found using fileHandlingFacade)
                if (templateFiles.Any())
                {
                    // create templates which don't support positing if no krl file found
                    if (templateFiles.Any(f => KrlTemplate.IsKrlFile(f.Extension))) // template supports positioning
                        yield return new KrlTemplate(this, regKey, "OnlineTemplates", null, null, templateFiles);
                    else
                        yield return new GenericTemplate(this, regKey, "OnlineTemplates", null, templateFiles);
                }
            }
        }
        
        /// <summary>
        /// A missing value, or one that is not a string, falls back to "C:\KRC".
        /// </summary>
        internal static string GetKrcInstallationDir(IRegistryAccessFacade registryFacade)
        {
            RegistryValue krcInstallationDirValue;
            try
            {
                krcInstallationDirValue = registryFacade.GetValue(InstallationDirRegistryKey);
            }
            catch (OnlineServiceFaultException ex)
            {
                throw new TemplateSourceNotAvailableException("Could not retrieve KRC installation directory from registry. Communication failed or registry key does not exist.", ex);
            }

            return GetString(krcInstallationDirValue, DefaultKrcInstallationDir);
        }

        private static BelneVel.Contracts.DeviceInfoService.FullDeviceInfo GetDeviceInfo(InsertionContext context)
        {
            var deviceInfo = new BelneVel.Contracts.DeviceInfoService.FullDeviceInfo(context.ControllerId)
            {
                BaseAddress = context.BaseAddress,
                Version = context.ControllerVersion.ToString(),
            };

            return deviceInfo;
        }

        private static string GetString(RegistryValue stringValue, string defaultValue)
        {
            string defaultReturnValue = defaultValue;
            // All three conditions must hold; otherwise the default is returned, for example an
            // empty string for a template key without a default value.
            if (stringValue.Exists && stringValue.Kind == ValueKind.String &&
                stringValue.Value is string)
            {
                defaultReturnValue = (string)stringValue.Value;
            }
            return defaultReturnValue;
        }

        private static List<ITemplateFile> GetTemplateFiles(IRegistryAccessFacade registryFacade, IFileHandlingFacade fileHandlingFacade, string regKey, string krcInstallationDir)
        {
            var templateFiles = new List<ITemplateFile>();

            // Reads the "(Default)" value of the same subkey that was listed under
            // TemplatesRegistryKey.
            string baseRegKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\BelneVel GmbH\\LANDALIA BOF\\OCX Control's\\FileHandler\\Template\\" + regKey;
            string path = baseRegKey + "\\(Default)";
            string folderPath = GetString(registryFacade.GetValue(path), string.Empty);
            // Example: "%InstallationDir%\Templates\Foo" with "C:\KRC" becomes
            // "C:\KRC\Templates\Foo". The directory is then "C:\KRC\Templates" and the file
            // pattern "Foo*", which matches Foo.src and Foo.dat.
            folderPath = folderPath.Replace(InstallationDirPlaceholder, krcInstallationDir);

            if (string.IsNullOrEmpty(folderPath)) return templateFiles;

            string dirPath = Path.GetDirectoryName(folderPath);
            string filePath = Path.GetFileName(folderPath);

            // ToList fetches the listing at once, but each file is downloaded only when its stream
            // delegate is called, through the same file facade.
            foreach (string sourcePath in fileHandlingFacade.GetFiles(dirPath, filePath + "*").ToList())
                templateFiles.Add(new ModuleTemplateFile(sourcePath, Path.GetExtension(sourcePath), () => fileHandlingFacade.DownloadStream(sourcePath)));

            return templateFiles;
        }
    }
}
