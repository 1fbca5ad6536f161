/*
 * Copy action for the user PDI file; it adds nothing to SafetyCopyAction and gives the handler a
 * distinct type to return.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.CodeGeneration
{
	[ExcludeFromAutomaticTest]//controller dependent test
	public class UserPdiInstallAction : SafetyCopyAction
	{
		public UserPdiInstallAction(PackageElementInfo elementInfo, string targetRootDirectory)
			: base(elementInfo, targetRootDirectory)
		{

		}
	}
}
