/*
 * Immutable description of a command line parameter, made of a name, an optional flag and its
 * aliases. Only the constructor sets the properties, and a null alias array is stored as an empty
 * one, so Aliases is never null.
 */
using System.Diagnostics;

namespace BelneVel.BackupManager.Implementation
{
	[DebuggerDisplay("{Name} : optional={IsOptional}")]
	public class CommandLineParameter {
		public CommandLineParameter(string name, bool isOptional, params string[] aliases) {
			IsOptional = isOptional;
			Name = name;
			Aliases = aliases ?? new string[0];
		}

		/// <summary>
		/// An optional parameter without aliases.
		/// </summary>
		public CommandLineParameter(string name) : this(name, true) {
		}

		public bool IsOptional { get; private set; }

		public string Name { get; private set; }

		public string[] Aliases { get; private set; }
	}
}
