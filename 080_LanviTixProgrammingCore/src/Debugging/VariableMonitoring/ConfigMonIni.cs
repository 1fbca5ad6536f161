using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	/// <summary>
	/// Reads and writes the variable watch list in the controller's ConfigMon.ini format: one section
	/// per variable with its name, path and group, followed by its metadata entries.
	/// </summary>
	public static class ConfigMonIni
	{
		private const string NameKey = "Name";
		private const string PathKey = "Path";
		private const string GroupKey = "Group";

		/// <summary>
		/// Reads the variable descriptions; sections without a name are skipped.
		/// </summary>
		public static IList<VariableDescription> Read(Func<Stream> openRead)
		{
			if (openRead == null)
				throw new ArgumentNullException(nameof(openRead));

			var result = new List<VariableDescription>();
			Dictionary<string, string> section = null;
			using (var reader = new StreamReader(openRead(), Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line.StartsWith(";", StringComparison.Ordinal))
					{
						continue;
					}

					if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
					{
						Add(result, section);
						section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						continue;
					}

					int equals = line.IndexOf('=');
					if (section != null && equals > 0)
					{
						section[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
					}
				}
			}

			Add(result, section);
			return result;
		}

		/// <summary>
		/// Writes the variable descriptions; the stream is truncated first.
		/// </summary>
		public static void Write(List<VariableDescription> descriptions, Func<Stream> openWrite)
		{
			if (descriptions == null)
				throw new ArgumentNullException(nameof(descriptions));
			if (openWrite == null)
				throw new ArgumentNullException(nameof(openWrite));

			var stream = openWrite();
			stream.SetLength(0);
			// The stream is left open: callers (e.g. a memory stream) read it afterwards.
			var writer = new StreamWriter(stream, new UTF8Encoding(false));
			int index = 1;
			foreach (var description in descriptions)
			{
				writer.WriteLine("[Variable{0}]", index++);
				writer.WriteLine("{0}={1}", NameKey, description.Name);
				writer.WriteLine("{0}={1}", PathKey, description.Path);
				writer.WriteLine("{0}={1}", GroupKey, description.Group);
				if (description.MetaData != null)
				{
					foreach (var pair in description.MetaData)
					{
						writer.WriteLine("{0}={1}", pair.Key, pair.Value);
					}
				}

				writer.WriteLine();
			}

			writer.Flush();
		}

		private static void Add(List<VariableDescription> result, Dictionary<string, string> section)
		{
			if (section == null || !section.TryGetValue(NameKey, out string name) || string.IsNullOrEmpty(name))
			{
				return;
			}

			section.TryGetValue(PathKey, out string path);
			section.TryGetValue(GroupKey, out string group);
			var description = new VariableDescription(name, path, group);
			foreach (var pair in section)
			{
				if (!string.Equals(pair.Key, NameKey, StringComparison.OrdinalIgnoreCase)
					&& !string.Equals(pair.Key, PathKey, StringComparison.OrdinalIgnoreCase)
					&& !string.Equals(pair.Key, GroupKey, StringComparison.OrdinalIgnoreCase))
				{
					description.MetaData[pair.Key] = pair.Value;
				}
			}

			result.Add(description);
		}
	}
}
