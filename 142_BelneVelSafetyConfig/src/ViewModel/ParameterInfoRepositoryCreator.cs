/*
 * Builds a DevUserSettingsRepository, the parameter description, for one device revision and
 * culture. The revision and language come from one of three sources: the header of an .SG file, a
 * caller-supplied revision and language id passed through the .SG container, or a bare revision
 * with en-US. All three routes end in CreateParameterInfoRepository. That method loads
 * SafeDevContainer.xml, looks up the description entry for the revision, and loads the entry's
 * settings XML and resource XML from the same directory.
 */
using BelneVel.CoreUtil.IO;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ParameterService;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.SafeDevContainer;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using ISafetyFileInformation = BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.ISafetyFileInformation;

namespace BelneVel.SafetyConfig.ViewModel
{
		public class ParameterInfoRepositoryCreator
		{
			public DevUserSettingsRepository CreateFromFile(string pathToBinaryFile)
			{
				if (pathToBinaryFile == null)
				{
					throw new ArgumentNullException(nameof(pathToBinaryFile));
				}

				var fileInfo = new FileInfo(pathToBinaryFile);
				// The check ignores case, so ".sg" and ".Sg" pass. A path without an extension
				// yields an empty string and is rejected.
				if (!fileInfo.Extension.ToUpper().Equals(".SG"))
				{
					throw new ParameterServiceFailedException(string.Format(CultureInfo.InvariantCulture, "The given file '{0}' is not supported!", pathToBinaryFile));
				}

				var dataContainer = new SctlParaSgContainer(pathToBinaryFile);
				ISafetyFileInformation safetyFileInformation = dataContainer.ReadSafetyFileInformation();

				// When the container yields no file information, the result is null rather than an
				// exception. A Language string that isn't a valid culture name makes the
				// CultureInfo constructor throw CultureNotFoundException.
				return safetyFileInformation != null ? this.CreateParameterInfoRepository(safetyFileInformation.Revision, new CultureInfo(safetyFileInformation.Language)) : null;
			}

			public DevUserSettingsRepository CreateFromRevision(uint revision)
			{
				return this.CreateParameterInfoRepository(revision, new CultureInfo("en-US"));
			}

			public DevUserSettingsRepository CreateWithoutFile(string pathToBinaryFile, uint revision, byte langId)
			{
				if (pathToBinaryFile == null) {
					throw new ArgumentNullException(nameof(pathToBinaryFile));
				}

			var fileInfo = new FileInfo(pathToBinaryFile);
				if (!fileInfo.Extension.ToUpper().Equals(".SG")) {
					throw new ParameterServiceFailedException(string.Format(CultureInfo.InvariantCulture, "The given file '{0}' is not supported!", pathToBinaryFile));
				}

				var dataContainer = new SctlParaSgContainer(pathToBinaryFile);
				// The caller-supplied revision and language id go through the container instead of
				// being read from the header. The .SG extension rule still applies.
				ISafetyFileInformation safetyFileInformation = dataContainer.ReadSafetyInformationWithoutFile(revision, langId);


				return safetyFileInformation != null ? this.CreateParameterInfoRepository(safetyFileInformation.Revision, new CultureInfo(safetyFileInformation.Language)) : null;
			}

			private DevUserSettingsRepository CreateParameterInfoRepository(uint revision, CultureInfo language)
			{
				var assemblyDir = SCHelpers.GetAssemblyDir();
				// If the container XML is missing beside the assembly, the fixed directory is used
				// without a second check. A missing file there surfaces as an exception from
				// XElement.Load.
				if (!File.Exists(Path.Combine(assemblyDir, @"SafeDevDescr\DevUserSettings\SafeDevContainer.xml")))
				{
					assemblyDir = @"C:\KRC\Shared\";
				}
				XElement containerElem = XElement.Load(Path.Combine(assemblyDir, @"SafeDevDescr\DevUserSettings\SafeDevContainer.xml"));
				var container = language != null ? new SafeDevContainerRepository(containerElem, language) : new SafeDevContainerRepository(containerElem);
				IDevUserSettingsDescription item = container.GetByRevision(revision);
				var fileName = item.FileName;
				var resourceFileName = item.ResourceFileName;
				// An empty file name in the description entry means the revision is treated as
				// unknown. This is reported as KeyNotFoundException, not as a service failure.
				if (string.IsNullOrEmpty(fileName))
				{
					throw new System.Collections.Generic.KeyNotFoundException($"Revision '{revision}' not known!");
				}
				// Both the settings file and its resource file must sit in the same
				// DevUserSettings folder as the container XML.
				var devUserSettingsPath = Path.Combine(assemblyDir, @"SafeDevDescr\DevUserSettings\" + fileName);
				var resourcePath = Path.Combine(assemblyDir, @"SafeDevDescr\DevUserSettings\" + resourceFileName);

				XElement devUserElem = XElement.Load(devUserSettingsPath);
				XElement resourceElem = XElement.Load(resourcePath);
				var repository = new DevUserSettingsRepository(devUserElem, resourceElem);
				return repository;
			}
		}
}
