using System;
using System.IO;
using ConsoLovers.ConsoleToolkit.Core;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;
using WorkVisual.ScriptRunner;
using static WorkVisual.ScriptRunner.FileManipulator;

namespace WorkVisual.ScriptRunner
{
	public class AssemblyInfo
	{
		public AssemblyInfo(string name, Version version, string path)
		{
			Name = name;
			Version = version;
			Path = path;
		}

		public string Name { get; }

		public string Path { get; set; }

		public Version Version { get; }
	}
}
