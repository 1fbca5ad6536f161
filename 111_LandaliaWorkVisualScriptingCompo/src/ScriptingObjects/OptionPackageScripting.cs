using BelneVel.DeploymentPackage.OptionPackage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
	/// <summary>
	/// Class <see cref="OptionPackageScripting"/> to read information over installed landalia option packages.
	/// </summary>
	public class OptionPackageScripting : IOptionPackageScripting
	{
		/// <summary>
		/// Filled on first read of OptionPackages and never refreshed, so packages installed or
		/// removed after that read are not seen by this instance.
		/// </summary>
		private IList<LandaliaOptionPackage> optionPackages;

		/// <summary> The logger. </summary>
		protected readonly ILogger logger = LoggerFactory.GetLogger<OptionPackageScripting>();

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionPackageScripting"/> class.
		/// </summary>
		/// <param name="optionPackageAccess">Access to installed option packages</param>
		public OptionPackageScripting(IOptionPackageAccess optionPackageAccess)
		{
			// A null access falls back to the shared instance, so callers may pass null to get the
			// default source.
			OptionPackageAccess = optionPackageAccess ?? BelneVel.DeploymentPackage.OptionPackage.OptionPackageAccess.Instance;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Gets an enumerator for all installed option packages.
		/// </summary>
		/// <returns>The enumerator</returns>
		public IEnumerator<IScriptingOptionPackage> GetEnumerator()
		{
			// Each enumeration builds new wrapper objects holding only name and version; changes
			// to them do not reach the underlying packages.
			return OptionPackages.Select(x => new ScriptingOptionPackage(x.Name, x.Version)).GetEnumerator();
		}

		/// <summary>
		/// Determines if the option package is installed.
		/// </summary>
		/// <param name="name">Name of the option package</param>
		/// <param name="version">Version of the option package</param>
		/// <returns>True if the option package is installed.</returns>
		public bool IsInstalled(string name, Version version)
		{
			// Name and version must both match exactly; the name comparison here is ordinal and
			// case-sensitive, unlike the string indexer.
			bool isInstalled = OptionPackages.Any(kop => kop.Name == name && kop.Version == version);
			logger.Debug($"{nameof(IsInstalled)}('{name}', '{version}') returned {isInstalled}");
			return isInstalled;
		}

        /// <summary>
		/// Determines if the option package is installed.
		/// </summary>
		/// <param name="name">The name of the option package.</param>
		/// <param name="version">The version number as string.</param>
		/// <returns>True if the option package is installed</returns>
		/// <exception cref="ArgumentException">A <see cref="ArgumentException"/> is thrown if the given version can not be parsed into a <see cref="Version"/>.</exception>
		public bool IsInstalled(string name, string version)
		{
			if (!Version.TryParse(version, out var targetVersion))
			{
				throw new ArgumentException($"The given version '{version}' has an invalid format.");
			}
			return IsInstalled(name, targetVersion);
		}

		/// <summary>
		/// Determines if the option package is installed.
		/// </summary>
		/// <param name="name">Name of the option package</param>
		/// <returns>True if the option package is installed.</returns>
		public bool IsInstalled(string name)
		{
			// Matches any installed version of the name, compared case-sensitively.
			bool isInstalled = OptionPackages.Any(kop => kop.Name == name);
			logger.Debug($"{nameof(IsInstalled)}('{name}') returned {isInstalled}");
			return isInstalled;
		}

		/// <summary>
		/// Gets the number of installed option packages.
		/// </summary>
		/// <returns>The number of option packages</returns>
		public int Count
		{
			get
			{
				return OptionPackages.Count;
			}
		}

		/// <summary>
		/// Gets the installed option package at the specified index.
		/// </summary>
		/// <param name="index">Index of the installed option package</param>
		/// <returns>The <see cref="IScriptingOptionPackage"/></returns>
		/// <exception cref="IndexOutOfRangeException">A <see cref="IndexOutOfRangeException"/> is thrown if the specified index is not between 0 and <see cref="Count"/>.</exception>
		public IScriptingOptionPackage this[int index]
		{
			get
			{
				// The index is passed straight to the list, so an out-of-range value throws
				// whatever that list throws rather than a ScriptException.
				var package = OptionPackages[index];
				return new ScriptingOptionPackage(package.Name, package.Version);
			}
		}

		/// <summary>
		/// Gets the installed option package with the given name.
		/// </summary>
		/// <param name="name">Name of the installed option package</param>
		/// <returns>The <see cref="IScriptingOptionPackage"/></returns>
		/// <exception cref="ScriptException">A <see cref="ScriptException"/> is thrown if an option package with the specified name could not be found.</exception>
		public IScriptingOptionPackage this[string name]
		{
			get
			{
				// This lookup ignores case, so "Foo" finds "foo", while IsInstalled and
				// GetInstalledVersion compare exactly. With duplicate names the first one wins.
				var package = OptionPackages.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.InvariantCultureIgnoreCase));
				if (package == null)
				{
					throw new ScriptException("A option package with name " + name + " could not be found");
				}
				return new ScriptingOptionPackage(package.Name, package.Version);
			}
		}

		/// <summary>
		/// Gets the installed version of the specified option package.
		/// </summary>
		/// <param name="name">Name of the option package</param>
		/// <returns>The installed version</returns>
		/// <exception cref="ArgumentException">A <see cref="ArgumentException"/> is thrown if the specified option package is not installed.</exception>
		public Version GetInstalledVersion(string name)
		{
			// Exact, case-sensitive name match; if several versions share the name, the first in
			// list order is returned.
			var kop = OptionPackages.FirstOrDefault(x => x.Name == name);
			if (kop == null)
			{
				throw new ArgumentException($"An option package '{name}' is not installed. Use IsInstalled(string name) method before calling GetInstalledVersion(string name)");
			}

			var version = kop.Version;
			logger.Debug($"{nameof(GetInstalledVersion)}('{name}') returned {version}");
			return version;
		}

		/// <summary>
		/// Gets the <see cref="IOptionPackageAccess"/>.
		/// </summary>
		public IOptionPackageAccess OptionPackageAccess { get; }

		/// <summary>
		/// Gets a list of all installed option packages.
		/// </summary>
		public IList<LandaliaOptionPackage> OptionPackages
		{
			get
			{
				// Lazy load from the system repository only; the result is cached for the lifetime
				// of this object.
				return optionPackages ?? (optionPackages = OptionPackageAccess.GetOptionPackages(RepositoryLocation.SystemRepository));
			}
		}
	}
}
