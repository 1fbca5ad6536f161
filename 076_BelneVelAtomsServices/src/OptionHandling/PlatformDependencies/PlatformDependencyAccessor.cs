/*
 * Reads and writes an option's platform dependencies as a tree under the "PlatformDependencies"
 * node of its properties root. Each child of that node is one target platform, named like "KR_C"
 * or "KR_C V8.3" and holding TargetPlatform and TargetVersion properties. Below a platform are
 * dependencies named by identifier, and below those are version entries. GetPlatformDependencies
 * walks the tree into PlatformDependency objects, while SetPlatformDependencies drops the old
 * tree, validates each entry and writes a new one through WriteDependenciesToPropertyNode and
 * SetDependencyVersionNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.PlatformDependency;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.PlatformDependencies
{
	internal static class PlatformDependencyAccessor
	{
		#region IPropertiesNode constant strings
		private const string DependencyTypeName = "DependencyType";
		private const string IdentifierName = "Identifier";
		private const string IgnoreDependencyOptionManagementName = "IgnoreDependencyInWoVOptionManagement";
		private const string IsSupportedName = "IsSupported";
		private const string PlatformDependenciesNodeName = "PlatformDependencies";
		private const string TargetPlatformName = "TargetPlatform";
		private const string TargetVersionName = "TargetVersion";
		private const string VersionName = "Version";

		/// <summary>
		/// Allows up to five digits, optionally followed by a dot and one to five digits: "8" and
		/// "8.3" match, but "8.3.1" does not.
		/// </summary>
		private const string ZeroOneOrTwoDigitsVersionRegex = @"^\d{0,5}(\.\d{1,5}){0,1}$";
		#endregion

		/// <summary>
		/// Lazy, so each enumeration re-reads the child nodes; every child is parsed as a
		/// dependency, and a child without a valid DependencyType makes enumeration throw.
		/// </summary>
		internal static IEnumerable<Dependency> GetDependencies(IPropertiesNode propertiesNode)
		{
			foreach(var dependencyNode in propertiesNode.Nodes)
			{
				yield return GetDependency(dependencyNode);
			}
		}

		/// <summary>
		/// Returns a new, empty list when the node lookup yields null, as it does when the option
		/// has no properties root, so callers can iterate without a null check.
		/// </summary>
		internal static IList<PlatformDependency> GetPlatformDependencies(IOptionDescription optionDescription)
		{
			var platformDependenciesNode = GetPlatformDependenciesNode(optionDescription);
			if (platformDependenciesNode == null)
			{
				return new List<PlatformDependency>();
			}
			var platformDependencies = new List<PlatformDependency>();
			foreach (var platformNode in platformDependenciesNode.Nodes)
			{
				var platformDependency = new PlatformDependency();
				// string.Empty is the default handed to GetValue for both platform properties.
				platformDependency.TargetPlatform =
					platformNode.GetValue(TargetPlatformName, string.Empty);
				platformDependency.TargetVersion =
					platformNode.GetValue(TargetVersionName, string.Empty);

				foreach (var dependency in GetDependencies(platformNode))
				{
					platformDependency.Dependencies.Add(dependency);
				}
				platformDependencies.Add(platformDependency);
			}
			return platformDependencies;
		}

		/// <summary>
		/// A null sequence deletes the stored node and returns. Any other sequence, even an empty
		/// one, replaces it with a fresh node, so an empty sequence leaves an empty
		/// PlatformDependencies node rather than none.
		/// </summary>
		internal static void SetPlatformDependencies(
			IEnumerable<PlatformDependency> platformDependencies,
		   IOptionDescription optionDescription)
		{
			if (platformDependencies == null)
			{
				if (optionDescription.PropertiesRoot.ContainsNode(PlatformDependenciesNodeName))
				{
					GetPlatformDependenciesNode(optionDescription).Remove();
				}
				return;
			}

			// The old tree is removed before any entry is validated, so an exception for a later
			// entry leaves the option holding only the entries written before it.
			var platformDependenciesRootNode = RemoveAndCreateNewPlatformDependenciesNode(optionDescription);

			foreach (var platformDependency in platformDependencies)
			{
				if (string.IsNullOrEmpty(platformDependency.TargetPlatform))
				{
					throw new InvalidOperationException(
						"Target platform should be set".FormatInvariant());
				}

				try
				{
					// Used only to check the name; matching ignores case, and any parse failure is
					// rethrown as InvalidOperationException.
					Enum.Parse(typeof(ControllerType), platformDependency.TargetPlatform, true);
				}
				catch
				{
					throw new InvalidOperationException(
						"Platform platform '{0}' is incorrect. It should be either '{1}' or '{2}'."
						.FormatInvariant(platformDependency.TargetPlatform,
							ControllerType.KR_C, ControllerType.VKR_C));
				}

				// Duplicates are searched among nodes written earlier in this same call, comparing
				// platform and version as exact, case-sensitive strings.
				var targetPlatformNode = platformDependenciesRootNode.Nodes.FirstOrDefault(
					node =>
						node.GetValue(TargetPlatformName, string.Empty)
							.Equals(platformDependency.TargetPlatform)
						&& string.Equals(
							node.GetValue(TargetVersionName, string.Empty),
							platformDependency.TargetVersion));

				if (targetPlatformNode != null)
				{
					throw new InvalidOperationException(
						("A dependency with same target platform '{0}' and target version '{1}'" +
						 " already exists.")
							.FormatInvariant(platformDependency.TargetPlatform,
								platformDependency.TargetVersion));
				}

				if (!string.IsNullOrEmpty(platformDependency.TargetVersion)
					&& !System.Text.RegularExpressions.Regex.IsMatch(
						platformDependency.TargetVersion, ZeroOneOrTwoDigitsVersionRegex))
				{
					throw new InvalidOperationException(
						"The platform version '{0}' is not valid. Allowed no version or 1 or 2 digit version."
						.FormatInvariant(platformDependency.TargetVersion));
				}

				// For example, TargetPlatform "KR_C" with TargetVersion "8.3" gives the node name
				// "KR_C V8.3"; with no version it is just "KR_C".
				var targetPlatformVersion = FormatPlatformNameVersion(platformDependency.TargetPlatform, platformDependency.TargetVersion);

				var platformNameNode = platformDependenciesRootNode.CreateNode(targetPlatformVersion);
				platformNameNode.CreateProperty(TargetPlatformName, platformDependency.TargetPlatform);
				platformNameNode.CreateProperty(TargetVersionName, platformDependency.TargetVersion);

				WriteDependenciesToPropertyNode(
					platformNameNode, platformDependency.Dependencies);
			}
		}

		/// <summary>
		/// Only Software dependencies are accepted, and an identifier already stored as the
		/// Identifier property of any child of the given node is rejected. Each dependency becomes
		/// a child named by its identifier, with its versions below it.
		/// </summary>
		internal static void WriteDependenciesToPropertyNode(
			IPropertiesNode rootDependencyNode, IEnumerable<Dependency> dependencies)
		{
			foreach (var dependency in dependencies)
			{
				if (dependency.DependencyType
					!= DependencyType.Software)
				{
					throw new InvalidOperationException(
						"Dependency type should be '{0}'."
						.FormatInvariant(DependencyType.Software));
				}

				if (rootDependencyNode.Nodes.Any(
					node =>
						node.GetValue(IdentifierName, string.Empty)
							.Equals(dependency.Identifier)))
				{
					throw new InvalidOperationException(
						"A dependency with same identifier '{0}' already exists."
						.FormatInvariant(dependency.Identifier));
				}

				var dependencyNode = rootDependencyNode.CreateNode(dependency.Identifier);
				dependencyNode.CreateProperty(DependencyTypeName,
					dependency.DependencyType.ToString());
				dependencyNode.CreateProperty(IdentifierName, dependency.Identifier);
				dependencyNode.CreateProperty(IgnoreDependencyOptionManagementName, dependency.IgnoreDependencyInWoVOptionManagement);

				SetDependencyVersionNode(dependencyNode, dependency);
			}
		}

		private static IPropertiesNode CreatePlatformDependenciesNode(INamedDomainModule optionDescription)
		{
			return optionDescription.PropertiesRoot.CreateNode(PlatformDependenciesNodeName);
		}

		private static string FormatPlatformNameVersion(string platform, string version)
		{
			return (string.IsNullOrEmpty(version) ? "{0}" : "{0} V{1}").FormatInvariant(platform, version);
		}

		private static Dependency GetDependency(IPropertiesNode dependencyNode)
		{
			// Enum.Parse here is case-sensitive, and an empty DependencyType, the default passed
			// for a missing property, makes it throw ArgumentException.
			var dependency = new Dependency
			{
				DependencyType =
					(DependencyType)
						Enum.Parse(
							typeof(DependencyType),
							dependencyNode.GetValue(DependencyTypeName, string.Empty)),
				Identifier = dependencyNode.GetValue(IdentifierName, string.Empty),
				IgnoreDependencyInWoVOptionManagement = dependencyNode.GetValue(IgnoreDependencyOptionManagementName, false)
			};

			foreach (var dependencyVersion in GetDependencyVersions(dependencyNode))
			{
				dependency.Versions.Add(dependencyVersion);
			}

			return dependency;
		}

		private static DependencyVersion GetDependencyVersion(IPropertiesNode dependencyVersionNode)
		{
			return
				new DependencyVersion
				{
					IsSupported =
						dependencyVersionNode.GetValue(IsSupportedName, true),
					Version =
						dependencyVersionNode.GetValue(VersionName, string.Empty)
				};
		}

		private static IEnumerable<DependencyVersion> GetDependencyVersions(IPropertiesNode dependencyNode)
		{
			foreach (var dependencyVersionNode in dependencyNode.Nodes)
			{
				yield return GetDependencyVersion(dependencyVersionNode);
			}
		}

		private static IPropertiesNode GetPlatformDependenciesNode(INamedDomainModule optionDescription)
		{
			if (optionDescription.PropertiesRoot == null)
				return null;
			return optionDescription.PropertiesRoot.GetNode(PlatformDependenciesNodeName);
		}

		private static IPropertiesNode RemoveAndCreateNewPlatformDependenciesNode(INamedDomainModule optionDescription)
		{
			if (optionDescription.PropertiesRoot.ContainsNode(PlatformDependenciesNodeName))
			{
				GetPlatformDependenciesNode(optionDescription).Remove();
			}
			return CreatePlatformDependenciesNode(optionDescription);
		}

		private static void SetDependencyVersionNode(
			IPropertiesNode dependencyNode, Dependency dependency)
		{
			// The index suffix keeps node names distinct when two versions share the same flag and
			// text: a supported "8.3" at position 0 becomes "True-8.3-#0".
			for (int versionIndex = 0; versionIndex < dependency.Versions.Count; versionIndex++)
			{
				var version = dependency.Versions[versionIndex];
				var versionNode =
					dependencyNode.CreateNode(
						string.Format("{0}-{1}-#{2}", version.IsSupported, version.Version, versionIndex));
				versionNode.CreateProperty(IsSupportedName, version.IsSupported);
				versionNode.CreateProperty(VersionName, version.Version);
			}
		}
	}
}
