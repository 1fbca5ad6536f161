using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	/// <summary>
	///     Represents the metadata related to a robot variable.
	/// </summary>
	[DebuggerDisplay("Name: {" + nameof(Name) + "}, Path: {" + nameof(Path) + "}, Group: {Group}, MetaData: {MetaData != null ? MetaData.Count : null}")]
	public class VariableDescription : ICloneable
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="VariableDescription" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="path">The path.</param>
		/// <param name="groupName">The group.</param>
		public VariableDescription(string name, string path, string groupName)
		{
			// The name is kept as given, even null, while a null path becomes empty so that path
			// lookups and identifiers built from it never see null.
			Name = name;
			Path = path ?? string.Empty;
			Group = groupName;
			MetaData = new Dictionary<string, string>();
		}

		/// <summary>
		/// The explicit interface member hands out the typed deep copy, so both clone paths give
		/// the same result.
		/// </summary>
		object ICloneable.Clone() => Clone();

		/// <summary>
		///     Gets and sets the name of the variable.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		///     Gets and sets the path of the variable.
		/// </summary>
		public string Path { get; set; }

		/// <summary>
		///     Gets and sets an additional string used for grouping variables in the monitoring.
		/// </summary>
		public string Group { get; set; }

		/// <summary>
		///     Gets and sets an additional meta data dictionary.
		/// </summary>
		public Dictionary<string, string> MetaData { get; set; }

		/// <summary>
		///     Creates a deep copy of the <see cref="VariableDescription" />.
		/// </summary>
		public VariableDescription Clone()
		{
			var descriptionCopy = new VariableDescription(Name, Path, Group);
			// The copy keeps the source dictionary's key comparer, so a case-insensitive
			// dictionary stays case-insensitive; a null dictionary stays null.
			descriptionCopy.MetaData = MetaData?.ToDictionary(pair => pair.Key, pair => pair.Value, MetaData.Comparer);

			return descriptionCopy;
		}

		public override string ToString() => $"Name: {Name}, Path: {Path}, Group: {Group}, MetaData: {MetaData?.Count}";
	}
}
