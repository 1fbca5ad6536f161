using System.IO;
using Syritia.Components;
using BelneVel.AFApplicationCore;

namespace WorkVisual.ScriptRunner
{
	/// <summary>
	/// Configuration files of the script runner. Several runners may run at once, so the user
	/// settings are not kept: the user.config lies in the temp directory, which is deleted when the
	/// component framework terminates.
	/// </summary>
	public class ScriptRunnerConfigurationHandling : ConfigurationHandling
	{
		public override string UserConfigFile
		{
			get { return Path.Combine(ApplicationPaths.TempPath, "user.config"); }
			set { }
		}
	}
}
