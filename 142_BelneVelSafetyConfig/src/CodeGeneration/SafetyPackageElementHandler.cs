/*
 * Handles the safety elements of a deployment package. It claims create, copy and delete elements
 * whose action parameter names a known safety file under a config path. It reduces the element
 * list so that one info, one parameter, one network and one CRC container element remain. It turns
 * each element into an install or delete action chosen by install sequence and file name. Action
 * parameters that do not start with "Config:" are moved into the default safety directory before
 * an action is built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.SafeDevSaf;
using BelneVel.SafetyConfig.Common.SctlCrcImg;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.AtomsServices;
using Action = BelneVel.DeploymentPackage.Action;

namespace BelneVel.SafetyConfig.CodeGeneration
{
	public class SafetyPackageElementHandler : FilePackageElementHandler
	{
		protected IControllerInteraction ControllerInteraction { get; set; }

		[UseAsMockUp]
		public SafetyPackageElementHandler(IServiceProvider serviceProvider,
			ISafetyApplicationEnvironment safetyApplicationEnvironment)
		{
			if (serviceProvider == null)
				throw new ArgumentNullException("serviceProvider");

			if (safetyApplicationEnvironment == null)
				throw new ArgumentNullException("safetyApplicationEnvironment");

			ElementType = KrcElementType.SAFETY.ToString();
			ControllerInteraction = serviceProvider.GetServiceSafe<IControllerInteraction>();

			// These three files are claimed by IsResponsibleForElement but removed by
			// FilterSafetyElements, so none of them is installed.
			filesToIgnore = new List<string>()
			{
				Path.Combine(SafetyTarget.DefaultSafetyPath, SafetyConfigConstants.SafetyConfigDataFileName),
				Path.Combine(SafetyTarget.DefaultSafetyPath, SafetyConfigConstants.SafeGridFileName),
				Path.Combine(SafetyTarget.DefaultSafetyPath, RuntimeFileManager.HnfInfoFileName)
			};
			this.safetyApplicationEnvironment = safetyApplicationEnvironment;
		}

		public override int Priority
		{
			get { return 1000; }
		}

		/// <summary>
		/// Filtering runs before the base class builds actions, so this throws when the package
		/// lacks the info, parameter or network element.
		/// </summary>
		public override IList<InstallAction> CreateInstallationActions(IList<PackageElementInfo> infos, IInstallationSession session)
		{
			if (infos == null)
				throw new ArgumentNullException("infos");

			if (session == null)
				throw new ArgumentNullException("session");

			var actions = new List<InstallAction>(infos.Count);
			var filteredinfos = FilterSafetyElements(infos);
			actions.AddRange(base.CreateInstallationActions(filteredinfos, session));

			return actions;
		}

		/// <summary>
		/// Allows every non-null manifest.
		/// </summary>
		public override bool IsInstallationAllowed(ExternalFileManifest manifest)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");

			return true;
		}

		public override bool IsResponsibleForElement(PackageElementInfo elementInfo, IInstallationSession session)
		{
			if (elementInfo == null)
				throw new ArgumentNullException("elementInfo");

			if (session == null)
				throw new ArgumentNullException("session");

			// Only create, copy and delete sequences are considered. Any other sequence leaves the
			// result false, and so does an exception while checking, which is logged with the
			// manifest text and swallowed.
			bool ret = false;
			string installseq;

			elementInfo.Manifest.GetInstallSequence(out installseq);
			if (installseq == Action.create.ToString() || installseq == Action.copy.ToString() || installseq == Action.delete.ToString())
			{
				try
				{
					var actionParameter = elementInfo.Manifest.ActionParameter;
					if (string.IsNullOrEmpty(actionParameter) || !IsConfigPath(actionParameter))
						return false;

					if (IsCrcContainerElement(elementInfo) || IsSafetyNetworkElement(elementInfo) || IsSafetyInfoElement(elementInfo) || IsSafetyParameterElement(elementInfo) ||
						IsSafetyUserPdiElement(elementInfo) || IsSafetyRelatedFileToIgnore(elementInfo))
						ret = true;
				}
				catch (Exception ex)
				{
					DebugLogger.WriteError("PackageInstallationLog", "SafetyPackageElementHandler could not process element: " + (elementInfo.Manifest != null ? elementInfo.Manifest.ToString() : string.Empty), 0);
					DebugLogger.WriteError("PackageInstallationLog", ex);
				}
			}

			return ret;
		}

		protected override InstallPackageElementAction CreateInstallationAction(PackageElementInfo elementInfo, IInstallationSession session)
		{
			// A null Action becomes an empty string before the install sequence is read.
			ValidateElementType(elementInfo.Manifest);
			if (elementInfo.Manifest.Action == null)
				elementInfo.Manifest.Action = string.Empty;

			string installseq;

			elementInfo.Manifest.GetInstallSequence(out installseq);
			switch (installseq)
			{
				case null:
				case "":
				case "none": return null;
				case "create":
					{
						// For create, only the CRC file gets an action, written under the
						// configured directory; other created files get none.
						if (IsSctlCrcElement(elementInfo))
							return new CrcFileCreateAction(elementInfo, safetyApplicationEnvironment.ConfigDirectory);
						return null;
					}

				case "copy":
					{
						// Example: "Data\USERPDI.SAF" becomes "Config:\User\Common\USERPDI.SAF";
						// only the file name survives.
						if (!elementInfo.Manifest.ActionParameter.StartsWith("Config:"))
						{
							elementInfo.Manifest.ActionParameter = Path.Combine(SafetyTarget.DefaultSafetyPath,
								Path.GetFileName(elementInfo.Manifest.ActionParameter));
						}

						// The info check comes first, then parameter, network and user PDI by
						// name; any other copied file falls back to a plain SafetyCopyAction.
						if (IsSafetyInfoElement(elementInfo))
							return new SafetyParamInfoAction(elementInfo, safetyApplicationEnvironment.ConfigDirectory);
						if (IsSafetyParameterElement(elementInfo))
							return new SafetyConfigParamAction(elementInfo, safetyApplicationEnvironment.ConfigDirectory);
						if (IsSafetyNetworkElement(elementInfo))
						{
							return new SafetyNetworkInstallAction(elementInfo, ControllerInteraction, safetyApplicationEnvironment.InstallationType,
								safetyApplicationEnvironment.ConfigDirectory);
						}
						else if (IsSafetyUserPdiElement(elementInfo))
						{
							return new UserPdiInstallAction(elementInfo, safetyApplicationEnvironment.ConfigDirectory);
						}
						return new SafetyCopyAction(elementInfo, safetyApplicationEnvironment.ConfigDirectory);
					}

				case "delete":
					{
						if (!elementInfo.Manifest.ActionParameter.StartsWith("Config:"))
						{
							elementInfo.Manifest.ActionParameter = Path.Combine(SafetyTarget.DefaultSafetyPath,
								Path.GetFileName(elementInfo.Manifest.ActionParameter));
						}
						return new SafetyDeleteAction(elementInfo, safetyApplicationEnvironment.ConfigDirectory);
					}
			}

			// Sequences other than the listed ones throw an UnknownAction error carrying the
			// manifest, its action and its element type.
			throw ErrorHelper.CreateException(SafetyConfigErrorSource.SafetyPackageInstallationHandling, ErrorCode.UnknownAction, elementInfo.Manifest,
				elementInfo.Manifest.Action, elementInfo.Manifest.ElementType);
		}

		/// <summary>
		/// Normalizes the path as CreateInstallationAction does and returns a SafetyDeleteAction
		/// for every element.
		/// </summary>
		protected override DeleteAction GetDeleteAction(PackageElementInfo elementInfo, int sequence, IInstallationSession session = null)
		{
			if (!elementInfo.Manifest.ActionParameter.StartsWith("Config:"))
				elementInfo.Manifest.ActionParameter = Path.Combine(SafetyTarget.DefaultSafetyPath,
					Path.GetFileName(elementInfo.Manifest.ActionParameter));
			return new SafetyDeleteAction(elementInfo, safetyApplicationEnvironment.ConfigDirectory);
		}

		/// <summary>
		/// Builds an installer exception whose message is looked up by key in the SafetyConfig
		/// resource.
		/// </summary>
		private static InstallerException CreateException(string messageKey, params string[] messageParams)
		{
			return new InstallerException(new MessageInfo()
				{ 
					MessageResource = "SafetyConfig",
					MessageKey = messageKey,
					MessageArguments = new List<string>(messageParams),
				},
				null);
		}

		/// <summary>
		/// Exact path match, ignoring case, unlike the suffix checks below.
		/// </summary>
		private static bool IsCrcContainerElement(PackageElementInfo elementInfo)
		{
			return elementInfo.Manifest.ActionParameter.Equals(Path.Combine(SafetyTarget.DefaultSafetyPath, SctlCrcFileManager.CrcFileName), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Suffix match, so a path ending in the info file name counts whatever its directory.
		/// </summary>
		private static bool IsSafetyInfoElement(PackageElementInfo elementInfo)
		{
			return elementInfo.Manifest.ActionParameter.EndsWith(RuntimeFileManager.SCtlInfoFileName, StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsSafetyNetworkElement(PackageElementInfo elementInfo)
		{
			return elementInfo.Manifest.ActionParameter.Equals(Path.Combine(SafetyTarget.DefaultSafetyPath, SafeDevSafFileManager.SafeDevFileName),
				StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Suffix match: "Config:\Other\SCTLPARA.SAF" also counts, which is why
		/// FilterSafetyElements has to choose between several candidates.
		/// </summary>
		private static bool IsSafetyParameterElement(PackageElementInfo elementInfo)
		{
			return elementInfo.Manifest.ActionParameter.EndsWith("SCTLPARA.SAF", StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsSafetyUserPdiElement(PackageElementInfo elementInfo)
		{
			return elementInfo.Manifest.ActionParameter.EndsWith(RuntimeFileManager.UserPdiFileName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Used only to pick the create action; IsCrcContainerElement instead needs the exact
		/// default path.
		/// </summary>
		private static bool IsSctlCrcElement(PackageElementInfo elementInfo)
		{
			return elementInfo.Manifest.ActionParameter.EndsWith(SctlCrcFileManager.CrcFileName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Elements without an action parameter and unrecognized elements pass through in input
		/// order. User PDI elements also pass through, because the chain does not test for them.
		/// For the CRC container and the network file, the last match wins. For parameter and info
		/// files, the first match is kept unless a later SpecificController element either sits at
		/// the exact default path or replaces a held element that is not SpecificController.
		/// </summary>
		private IList<PackageElementInfo> FilterSafetyElements(IEnumerable<PackageElementInfo> infos)
		{
			var filteredinfos = new List<PackageElementInfo>();
			PackageElementInfo safetyInfoElement = null, safetyParamElement = null, crcContainerElement = null, safetyNetworkElement = null;

			foreach (var elementInfo in infos)
			{
				var actionParameter = elementInfo.Manifest.ActionParameter;

				if (string.IsNullOrEmpty(actionParameter))
				{
					filteredinfos.Add(elementInfo);
				}
				else if (IsCrcContainerElement(elementInfo))
				{
					crcContainerElement = elementInfo;
				}
				else if (IsSafetyNetworkElement(elementInfo))
				{
					safetyNetworkElement = elementInfo;
				}
				else if (IsSafetyParameterElement(elementInfo))
				{
					// Example: an AnyController element at "Config:\User\Common\SCTLPARA.SAF" is
					// replaced by a later SpecificController one at "Config:\X\SCTLPARA.SAF". A
					// third, SpecificController one at "Config:\Y\SCTLPARA.SAF" is not taken,
					// because the held one is already SpecificController and the new path is not
					// the default.
					if (safetyParamElement == null ||
						(elementInfo.Manifest.AdditionType == ExternalFileAdditionType.SpecificController &&
							(actionParameter.Equals(Path.Combine(SafetyTarget.DefaultSafetyPath, "SCTLPARA.SAF"),
								StringComparison.OrdinalIgnoreCase) || safetyParamElement.Manifest.AdditionType != ExternalFileAdditionType.SpecificController)))
						safetyParamElement = elementInfo;
				}
				else if (IsSafetyInfoElement(elementInfo))
				{
					if (safetyInfoElement == null ||
						(elementInfo.Manifest.AdditionType == ExternalFileAdditionType.SpecificController &&
							(actionParameter.Equals(Path.Combine(SafetyTarget.DefaultSafetyPath, RuntimeFileManager.SCtlInfoFileName),
								StringComparison.OrdinalIgnoreCase) || safetyInfoElement.Manifest.AdditionType != ExternalFileAdditionType.SpecificController)))
						safetyInfoElement = elementInfo;
				}
				else if (IsSafetyRelatedFileToIgnore(elementInfo))
				{
					DebugLogger.WriteInfo("PackageInstallationLog",
						string.Format(CultureInfo.InvariantCulture, "SafetyHandler ignores element: '{0}'", elementInfo.Manifest), 0);
				}
				else
				{
					filteredinfos.Add(elementInfo);//add unexpected package elements to the filtered elements
				}
			}

			// A missing info, parameter or network element makes the package invalid; a missing
			// CRC container is synthesized instead.
			if (safetyInfoElement == null || safetyParamElement == null || safetyNetworkElement == null)
				throw CreateException("Error_InvalidPackageOnActivation");

			// The chosen elements follow all passed-through ones, in the order info, parameter,
			// network, CRC container.
			filteredinfos.Add(safetyInfoElement);
			filteredinfos.Add(safetyParamElement);
			filteredinfos.Add(safetyNetworkElement);

			if (crcContainerElement == null)
				crcContainerElement = new PackageElementInfo(new ExternalFileManifest()
				{
					ActionParameter = Path.Combine(SafetyTarget.DefaultSafetyPath, SctlCrcFileManager.CrcFileName),
					ElementType = KrcElementType.SAFETY.ToString(), SubCategory = KrcElementType.OLD_COMMON.ToString()
				}, 0);
			// Whether found or synthesized, the container gets the create action for a specific
			// controller, the case that CreateInstallationAction answers with a
			// CrcFileCreateAction.
			crcContainerElement.Manifest.Action = Action.create.ToString();
			crcContainerElement.Manifest.AdditionType = ExternalFileAdditionType.SpecificController;
			filteredinfos.Add(crcContainerElement);

			return filteredinfos;
		}

		private bool IsSafetyRelatedFileToIgnore(PackageElementInfo elementInfo)
		{
			// Exact, case-insensitive comparison against each ignored path.
			return filesToIgnore.Any((filePath) => { return elementInfo.Manifest.ActionParameter.Equals(filePath, StringComparison.OrdinalIgnoreCase); });
		}

		private readonly List<string> filesToIgnore;
		private readonly ISafetyApplicationEnvironment safetyApplicationEnvironment;
	}
}
