/*
 * Copy action for the safety info file that follows the parameter file: it installs only when the
 * session's SCTLPARA.SAF copy action has a modification, and then it asks the session for
 * reconfiguration.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BelneVel.Contracts.Deployment;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.SafetyConfig.CodeGeneration
{
	public class SafetyParamInfoAction : SafetyCopyAction
	{
		public SafetyParamInfoAction(PackageElementInfo elementInfo, string targetRootDirectory)
			: base(elementInfo, targetRootDirectory)
		{
		}

		public override void Initialize(IInstallationSession environment)
		{
			if (environment == null)
				throw new ArgumentNullException("environment");
			if (environment.Actions == null)
				throw new ArgumentException("environment");

			var sparam = false;
			// The first copy action whose file name matches SCTLPARA.SAF, ignoring case, is
			// initialized here so that its Modification is known; if there is none, the info file
			// is ignored.
			foreach (var action in environment.Actions.OfType<SafetyCopyAction>())
			{
				if (Path.GetFileName(action.FilePath).ToLowerInvariant() == "SCTLPARA.SAF".ToLowerInvariant())
				{
					action.Initialize(environment);
					sparam = action.Modification != ModificationType.None;
					break;
				}
			}
			Modification = sparam ? ModificationType.NotThere : ModificationType.None;
			if (sparam)
			{
				// Modified when the target file already exists, otherwise New.
				Modification = File.Exists(FilePath) ? ModificationType.Modified : ModificationType.New;
				environment.SetReconfigRequested();
				DebugLogger.WriteInfo("PackageInstallationLog",
					string.Format(CultureInfo.InvariantCulture, "SafetyParamInfoAction '{0}': Requests reconfiguration.", ToString()), 0);
			}
			else
			{
				Modification = ModificationType.None;
				DebugLogger.WriteInfo("PackageInstallationLog",
					string.Format(CultureInfo.InvariantCulture, "SafetyParamInfoAction '{0}': Ignored since safety parameter file is ignored too.",
						ToString()),
					0);
			}
		}
	}
}
