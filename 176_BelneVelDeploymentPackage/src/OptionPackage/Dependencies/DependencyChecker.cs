/*
 * Builds trees of option packages that depend, through Requires dependencies, on a given package,
 * and renders those trees as text. GetDependentChildOptions scans a package list for dependents.
 * GetDependentChildOptionsWithInvalidVersion does the same but keeps only packages where none of
 * the supported version ranges accepts a given version, checked through
 * ConsistencyChecker.IsVersionValid. The FillDependencyHierarchy entry points recurse from a root
 * OptionPackageDependency, appending one child node per dependent and stopping at cycles.
 * GetLandaliaOptionPackages flattens the tree, and GetInvalidOptionsText prints it indented by
 * depth.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil.ExtensionMethods;
using Version = System.Version;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
	public class DependencyChecker : IDependencyChecker
	{
		/// <summary>
		/// Because this is an iterator, the null check and the scan run only when the result is
		/// enumerated. A package is yielded once for each Requires dependency that names
		/// optionPackageName, so two such entries yield it twice. A dependency that lists versions
		/// counts only if at least one of them is supported.
		/// </summary>
		public IEnumerable<LandaliaOptionPackage> GetDependentChildOptions(string optionPackageName, IEnumerable<LandaliaOptionPackage> landaliaOptionPackages)
		{
			if (landaliaOptionPackages == null)
				throw new ArgumentNullException("landaliaOptionPackages");

			foreach (LandaliaOptionPackage landaliaOptionPackage in landaliaOptionPackages)
			{
				if (landaliaOptionPackage.Name == optionPackageName || landaliaOptionPackage.OptionData.Dependencies == null)
					continue;

				var dependencies = landaliaOptionPackage.OptionData.Dependencies.Where(d => d.DependencyType == DependencyType.Requires && (d.Versions == null || !d.Versions.Any() || d.Versions.Any(v => v.IsSupported)));

				foreach (Dependency dependency in dependencies)
				{
					if (dependency.Identifier == optionPackageName)
						yield return landaliaOptionPackage;
				}
			}
		}

		/// <summary>
		/// This is lazy like GetDependentChildOptions. Dependencies with no versions never yield
		/// here. A package is yielded when none of its supported ranges accepts version, and a
		/// range that fails to parse inside IsVersionValid counts as not accepting.
		/// </summary>
		public IEnumerable<LandaliaOptionPackage> GetDependentChildOptionsWithInvalidVersion(string optionPackageName, Version version, IEnumerable<LandaliaOptionPackage> landaliaOptionPackages)
		{
			if (landaliaOptionPackages == null)
				throw new ArgumentNullException("landaliaOptionPackages");

			if (version == null)
				throw new ArgumentNullException("version");

			foreach (LandaliaOptionPackage landaliaOptionPackage in landaliaOptionPackages)
			{
				if (landaliaOptionPackage.Name == optionPackageName || landaliaOptionPackage.OptionData.Dependencies == null)
					continue;

				var dependencies = landaliaOptionPackage.OptionData.Dependencies.Where(d => d.DependencyType == DependencyType.Requires && d.Identifier == optionPackageName && (d.Versions == null || !d.Versions.Any() || d.Versions.Any(v => v.IsSupported)));

				foreach (Dependency dependency in dependencies)
				{
					if (dependency.Versions != null && dependency.Versions.Any())
					{
						bool dependencyVersionValid = false;

						foreach (DependencyVersion dependencyVersion in dependency.Versions.Where(v => v.IsSupported))
						{
							ParsedDependencyVersion parsedDependencyVersion = NuGetVersionParser.Parse(dependencyVersion.Version);
							if (ConsistencyChecker.IsVersionValid(version, parsedDependencyVersion))
							{
								dependencyVersionValid = true;
								break;
							}
						}

						if (!dependencyVersionValid)
						{
							yield return landaliaOptionPackage;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the root's direct children are limited to dependents with an invalid version;
		/// deeper levels take all dependents.
		/// </summary>
		public void FillDependencyHierarchyWithInvalidOptionPackages(OptionPackageDependency dependencyHierarchy, IEnumerable<LandaliaOptionPackage> installedOptionPackages)
		{
			FillDependencyHierarchy(dependencyHierarchy, installedOptionPackages, true, dependencyHierarchy.Name);
		}

		public void FillDependencyHierarchy(OptionPackageDependency dependencyHierarchy, IEnumerable<LandaliaOptionPackage> installedOptionPackages)
		{
			// A null hierarchy is passed through, and the private overload then returns without
			// changes.
			FillDependencyHierarchy(dependencyHierarchy, installedOptionPackages, false, (dependencyHierarchy?.Name ?? ""));
		}

		public string GetInvalidOptionsText(OptionPackageDependency dependencyHierarchy, int level)
		{
			var hierachyLines = new List<string>();

			CreateInvalidOptionsText(dependencyHierarchy, level, hierachyLines);

			// The lines are wrapped in a leading and a trailing newline, so an empty tree yields
			// two newlines.
			return Environment.NewLine + String.Join(Environment.NewLine, hierachyLines.ToArray()) + Environment.NewLine;
		}

		public IEnumerable<LandaliaOptionPackage> GetLandaliaOptionPackages(OptionPackageDependency dependencyHierarchy)
		{
			var landaliaOptionPackages = new List<LandaliaOptionPackage>();

			// Walks the tree in pre-order, leaves out the root itself, and keeps duplicates when a
			// package appears in several branches.
			foreach (var dependency in dependencyHierarchy.DependentChildren)
			{
				landaliaOptionPackages.Add(dependency.LandaliaOptionPackage);
				landaliaOptionPackages.AddRange(GetLandaliaOptionPackages(dependency));
			}

			return landaliaOptionPackages;
		}

		private static void CreateInvalidOptionsText(OptionPackageDependency dependencyHierarchy, int level, ICollection<string> hierachyLines)
		{
			if (!dependencyHierarchy.IsRoot)
			{
				// The check is a case-insensitive prefix match on trimmed lines, so a node whose
				// name was already printed is skipped along with its whole subtree. A name like A
				// is also skipped once a line for AB exists.
				if (hierachyLines.Any(item => item.Trim().StartsWith(dependencyHierarchy.Name, StringComparison.InvariantCultureIgnoreCase)))
					return;

				// The indent is level*3 spaces plus the separator space in the format. A child of
				// a root passed with level 0 is at level 1, so its line starts with 4 spaces, as
				// in "    A (1.2.0)".
				hierachyLines.Add("{0} {1} ({2})".FormatCurrent(new string(' ', (level*3)), dependencyHierarchy.Name, dependencyHierarchy.Version));
			}

			foreach (var dependency in dependencyHierarchy.DependentChildren)
			{
				CreateInvalidOptionsText(dependency, level + 1, hierachyLines);
			}
		}

		private void FillDependencyHierarchy(OptionPackageDependency dependencyHierarchy, IEnumerable<LandaliaOptionPackage> installedOptionPackages, bool fillWithInvalidChildren, string rootName)
		{
			FillDependencyHierarchy(dependencyHierarchy, installedOptionPackages, fillWithInvalidChildren, rootName, new HashSet<string>());
		}

		private void FillDependencyHierarchy(OptionPackageDependency dependencyHierarchy, IEnumerable<LandaliaOptionPackage> installedOptionPackages, bool fillWithInvalidChildren, string rootName, HashSet<string> ancestorNames)
		{
			if (dependencyHierarchy == null)
				return;

			// The sequence is materialized at each node, so the lookup below and the recursive
			// calls iterate a list rather than enumerating the caller's sequence again.
			List<LandaliaOptionPackage> landaliaOptionPackages = installedOptionPackages.ToList();

			// A return to the root name or to any name already on the current path stops the
			// recursion.
			if (ContainsCircularDependencies(dependencyHierarchy, rootName) || ancestorNames.Contains(dependencyHierarchy.Name))
				return;

			// Only the root, and only in the invalid-children mode, uses the version-filtered
			// lookup, with the version taken from the root node.
			if (dependencyHierarchy.IsRoot & fillWithInvalidChildren)
			{
				IEnumerable<LandaliaOptionPackage> dependentChildOptionsWithInvalidVersion = GetDependentChildOptionsWithInvalidVersion(dependencyHierarchy.Name, dependencyHierarchy.Version, landaliaOptionPackages);
				// New children are appended to any already in DependentChildren, so filling the
				// same node twice adds them again.
				dependencyHierarchy.DependentChildren.AddRange(dependentChildOptionsWithInvalidVersion.Select(x => new OptionPackageDependency(x)));
			}
			else
			{
				IEnumerable<LandaliaOptionPackage> dependentChildOptions = GetDependentChildOptions(dependencyHierarchy.Name, landaliaOptionPackages);
				dependencyHierarchy.DependentChildren.AddRange(dependentChildOptions.Select(x => new OptionPackageDependency(x)));
			}

			// The name stays in the set only while its children are filled and is removed
			// afterwards. The set therefore tracks the current branch, and a package can still
			// appear under sibling branches.
			ancestorNames.Add(dependencyHierarchy.Name);

			foreach (var dependency in dependencyHierarchy.DependentChildren)
			{
				FillDependencyHierarchy(dependency, landaliaOptionPackages, fillWithInvalidChildren, rootName, ancestorNames);
			}

			ancestorNames.Remove(dependencyHierarchy.Name);
		}

		private static bool ContainsCircularDependencies(OptionPackageDependency dependencyHierarchy, string topName)
		{
			// The root itself is exempt, so only a descendant that carries the root's name counts
			// as a cycle.
			return  !dependencyHierarchy.IsRoot && dependencyHierarchy.Name == topName;
		}
	}
}
