using System;
using System.Linq;
using System.Reflection;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// The platform version an application writes into the solutions it saves.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class AssemblyPlatformVersionAttribute : Attribute
	{
		public AssemblyPlatformVersionAttribute(string platformVersion)
		{
			this.PlatformVersion = platformVersion;
		}

		public string PlatformVersion { get; }

		/// <summary>
		/// Reads the platform version attribute of the entry assembly (matched by name, so an application may declare its own).
		/// </summary>
		public static bool TryGetPlatformVersion(out Version version)
		{
			version = null;
			var attribute = Assembly.GetEntryAssembly()?.CustomAttributes.FirstOrDefault(
				a => a.AttributeType.Name == nameof(AssemblyPlatformVersionAttribute) && a.ConstructorArguments.Count == 1);
			return Version.TryParse(attribute?.ConstructorArguments[0].Value as string, out version);
		}
	}
}
