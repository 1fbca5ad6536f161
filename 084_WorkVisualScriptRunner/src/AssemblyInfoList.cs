/*
 * Builds AssemblyInfo records holding name, version and location from loaded assemblies. It also
 * keeps running maxima of name and path lengths for every assembly passed through the constructor
 * or Add(Assembly).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ConsoLovers.ConsoleToolkit.Core;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using WorkVisual.ScriptRunner;
using static WorkVisual.ScriptRunner.FileManipulator;

namespace WorkVisual.ScriptRunner
{
	public class AssemblyInfoList : List<AssemblyInfo>
	{
		public AssemblyInfoList(IEnumerable<Assembly> assemblies)
		{
			AddRange(assemblies.Select(ToAssemblyInfo));
		}

		public int LongestName { get; private set; }

		public int LongestPath { get; private set; }

		public void Add(Assembly assembly)
		{
			AssemblyInfo assemblyInfo = ToAssemblyInfo(assembly);
			base.Add(assemblyInfo);
		}

		private AssemblyInfo ToAssemblyInfo(Assembly assembly)
		{
			string name = assembly.GetName().Name;
			Version assemblyVersion = assembly.GetName().Version;
			string path = assembly.Location;

			// The maxima only grow. Entries added through the inherited Add(AssemblyInfo), or
			// later removed, leave them unchanged.
			LongestName = Math.Max(LongestName, name.Length);
			LongestPath = Math.Max(LongestPath, path.Length);

			return new AssemblyInfo(name, assemblyVersion, path);
		}
	}
}
