using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectGenerator.Mappings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BelneVel.ProjectGenerator.Implementation
{
	/// <summary>
	/// Represents external file helper.
	/// </summary>
	class ExternalFileV82
	{
		/// <summary>
		/// Caches <see cref="ExternalFileHelper" />.
		/// </summary>
		private readonly ExternalFileHelper externalFileHelper;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalFileV82" /> class.
		/// </summary>
		/// <param name="externalFileHelper">
		///     The external file helper.
		/// </param>
		public ExternalFileV82(ExternalFileHelper externalFileHelper)
		{
			this.externalFileHelper = externalFileHelper;
		}

		/// <summary>
		/// Searches for the Wagon driver, v08.
		/// </summary>
		public IDictionary<string, string> FindWaggonDriver(IList<Mapping> mappings, out string waggonDriverPath)
		{
			if (mappings == null)
			{
				throw MessageHelper.CreateException(ExceptionSource.CoreUtilMessageHelper, ProjectGeneratorErrorCode.WaggonDriverConfigInvalid);
			}

			// First throws when no mapping has the required base id; Convert.ToInt16 throws when
			// the sub-id is not numeric.
			string robotType = GetRobotType(Convert.ToInt16(IdHelper.GetSubSapId(mappings.First(mapping => IdHelper.GetBaseSapId(mapping.Id) == "0200").Id)));
			string cabinetType = GetKppType(Convert.ToInt16(IdHelper.GetSubSapId(mappings.First(mapping => IdHelper.GetBaseSapId(mapping.Id) == "0240").Id)));
			string externalAxesCode = GetCodeOfExternalAxes(Convert.ToInt16(IdHelper.GetSubSapId(mappings.First(mapping => IdHelper.GetBaseSapId(mapping.Id) == "0210").Id)));
			var occUp2 = mappings.FirstOrDefault(mapping => mapping.Id == "1110.3");
			string documentation = occUp2 != null ? "_SDC" : string.Empty;
			// Example: robot "SC", cabinet "KPP1", axes "2ZA" and a 1110.3 mapping give folder
			// "SC_KPP1_2ZA_SDC".
			string wagonDriver = robotType + '_' + cabinetType + '_' + externalAxesCode + documentation;

			// A 1110.1 or 1110.5 mapping overrides the "_SDC" suffix from 1110.3 with "_SDC2".
			var sdc1 = mappings.FirstOrDefault(mapping => mapping.Id == "1110.1" || mapping.Id == "1110.5");
			if (sdc1 != null)
			{
				documentation = "_SDC2";
				wagonDriver = robotType + '_' + cabinetType + '_' + externalAxesCode + documentation;
			}

			waggonDriverPath = Path.Combine(Path.Combine(externalFileHelper.Environment.RootPath, externalFileHelper.Environment.ExtFilePath), wagonDriver);

			var externalFileNames = externalFileHelper.FileProvider.GetAllFilePaths(waggonDriverPath, true).ToList();
			// The driver folder itself is the root, so each file's first subfolder becomes its
			// device in the destination path.
			var rootPath = waggonDriverPath;
			return ExternalFileHelper.FilterFileNames(externalFileNames).ToDictionary(sourceFile => ExternalFileHelper.GetDestinationFileName(sourceFile, rootPath), sourceFile => sourceFile);
		}

		/// <summary>
		/// Gets the code of external axes.
		/// </summary>
		/// <param name="externalAxisSubId">
		///     The external axis sub id.
		/// </param>
		/// <returns>
		///     The code of external axes.
		/// </returns>
		/// <exception cref="ProjectGeneratorException">
		///     If the WagonDriverExternalAxesIdentifierUnknown.
		/// </exception>
		internal static string GetCodeOfExternalAxes(short externalAxisSubId)
		{
			// Several sub-ids share one code; ids outside 1 to 25 throw.
			switch (externalAxisSubId)
			{
				case 1:
					return "0ZA";
				case 2:
				case 3:
					return "1ZA";
				case 4:
					return "2ZA";
				case 9:
					return "0ZA";
				case 10:
				case 12:
					return "1ZA";
				case 11:
					return "2ZA";
				case 5:
					return "0ZA";
				case 6:
				case 7:
					return "1ZA";
				case 8:
					return "2ZA";
				case 13:
				case 14:
					return "1ZA";
				case 15:
				case 16:
					return "2ZA";
				case 17:
				case 18:
				case 19:
					return "3ZA";
				case 20:
				case 21:
					return "4ZA";
				case 22:
				case 23:
					return "5ZA";
				case 24:
				case 25:
					return "6ZA";
				default:
					throw MessageHelper.CreateException(ExceptionSource.CoreUtilMessageHelper, ProjectGeneratorErrorCode.WaggonDriverExternalAxesIdentifierUnknown, externalAxisSubId.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Gets the KPP type.
		/// </summary>
		/// <param name="kppSubId">
		/// The KPP sub id.
		/// </param>
		/// <returns>
		/// The KPP type. 
		/// </returns>
		/// <exception cref="ProjectGeneratorException">
		/// If the WagonDriverKppVersionUnknown. 
		/// </exception>
		internal static string GetKppType(short kppSubId)
		{
			// Sub-ids 5 to 8 repeat the pattern of 1 to 4; any other id throws.
			switch (kppSubId)
			{
				case 1:
					return "KPP0";
				case 2:
				case 4:
					return "KPP1";
				case 3:
					return "KPP2";
				case 5:
					return "KPP0";
				case 6:
				case 8:
					return "KPP1";
				case 7:
					return "KPP2";
				default:
					throw MessageHelper.CreateException(ExceptionSource.CoreUtilMessageHelper, ProjectGeneratorErrorCode.WaggonDriverKppVersionUnknown, kppSubId.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		///     Gets the robot type.
		/// </summary>
		/// <param name="robSubId">
		///     The rob sub id.
		/// </param>
		/// <returns>
		///     The robot type.
		/// </returns>
		/// <exception cref="ProjectGeneratorException">
		///     If the WagonDriverRobotTypeUnknown.
		/// </exception>
		internal static string GetRobotType(short robSubId)
		{
			// Ranges cover 1 to 29 without gaps; 0, negative values and anything above 29 throw.
			if (robSubId >= 1 && robSubId <= 10)
			{
				return "SC";
			}
			if (robSubId >= 16 && robSubId <= 17)
			{
				return "SC";
			}
			if (robSubId >= 11 && robSubId <= 15)
			{
				return "SCPA";
			}
			if (robSubId >= 18 && robSubId <= 20)
			{
				return "SCPA";
			}
			if (robSubId >= 21 && robSubId <= 25)
			{
				return "SC";
			}
			if (robSubId >= 26 && robSubId <= 29)
			{
				return "SCPA";
			}

			throw MessageHelper.CreateException(ExceptionSource.CoreUtilMessageHelper, ProjectGeneratorErrorCode.WaggonDriverRobotTypeUnknown, robSubId.ToString(CultureInfo.InvariantCulture));
		}
	}
}
