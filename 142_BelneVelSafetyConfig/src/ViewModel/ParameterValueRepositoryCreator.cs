/*
 * Builds a parameter value repository for an .SG file. The file extension is checked
 * case-insensitively before anything is opened. A single SctlParaSgContainer is created and shared
 * by the reader and the writer, both of which also receive the given parameter description. Reads
 * and writes through the returned ParameterValueRepository therefore work on the same container
 * instance, and the descriptions used for decoding and encoding always agree.
 */
using BelneVel.CoreUtil.IO;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ParameterService;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataModels;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataReader.SgDataReader;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories.DataWriter.SgDataWriter;
using System.Globalization;
using System.IO;

namespace BelneVel.SafetyConfig.ViewModel
{
	public static class ParameterValueRepositoryCreator
	{
		public static IParameterValueRepository CreateParameterValueRepository(string pathToBinaryFile, IDevUsersettingsRepository parameterInfoRepository)
		{
			if (pathToBinaryFile == null)
			{
				throw new System.ArgumentNullException(nameof(pathToBinaryFile));
			}

			var fileInfo = new FileInfo(pathToBinaryFile);
			if (!fileInfo.Extension.ToUpper().Equals(".SG"))
			{
				throw new ParameterServiceFailedException(string.Format(CultureInfo.InvariantCulture, "The given file '{0}' is not supported!", pathToBinaryFile));
			}

			var dataContainer = new SctlParaSgContainer(pathToBinaryFile);
			var dataReader = new SctlParaSgReader(dataContainer, parameterInfoRepository);
			var dataWriter = new SctlParaSgWriter(dataContainer, parameterInfoRepository);
			return new ParameterValueRepository(dataReader, dataWriter);
		}
	}
}
