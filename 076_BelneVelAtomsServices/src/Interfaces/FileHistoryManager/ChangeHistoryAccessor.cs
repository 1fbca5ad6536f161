using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Interfaces.FileHistoryManager
{
	/// <summary>
	/// Class to read/write history meta data.
	/// </summary>
	public static class ChangeHistoryAccessor
	{
		/// <summary>
		/// Name of the root history node in the property structure
		/// </summary>
		private const string HistoryRootNodeName = "History";

		/// <summary>
		/// Gets all change history entries from the property structure.
		/// </summary>
		/// <param name="externalFile">file containing the property structure</param>
		/// <returns>enumerable of <see cref="ChangeHistoryEntry"/>, sorted by time</returns>
		public static IEnumerable<ChangeHistoryEntry> GetChangeHistoryEntries(this IExternalFile externalFile)
		{
			// A file without a properties structure has no history, so an empty sequence is
			// returned.
			if (externalFile.PropertiesRoot == null)
			{
				return Enumerable.Empty<ChangeHistoryEntry>();
			}
			var node = PropertiesNodeAccessor.GetNode(externalFile.PropertiesRoot, HistoryRootNodeName);
			if (node != null)
			{
				// The newest entry comes first, and the result is materialized so that the XML of
				// each entry is parsed only once.
				var entries = GetChangeHistoryEntries(node).OrderByDescending(h => h.Timestamp).ToList();
				return entries;
			}
			return Enumerable.Empty<ChangeHistoryEntry>();
		}

		/// <summary>
		/// Writes a single change history entry to the property structure.
		/// Entries with the same name will be replaced.
		/// </summary>
		/// <param name="changeHistoryEntry">change history entry to write</param>
		/// <param name="externalFile">file containing the property structure</param>
		public static void SetSingleChangeHistoryEntry(ChangeHistoryEntry changeHistoryEntry, IExternalFile externalFile)
		{
			SetChangeHistoryEntries(new[] { changeHistoryEntry }, externalFile);
		}

		/// <summary>
		/// Writes multiple change history entries to the change history.
		/// Entries with the same name will be replaced.
		/// </summary>
		/// <param name="historyEntries">change history entries to write</param>
		/// <param name="externalFile">file containing the property structure</param>
		public static void SetChangeHistoryEntries(this IEnumerable<ChangeHistoryEntry> historyEntries, IExternalFile externalFile)
		{
			// The History root node is created on first write, so writing never needs the node to
			// exist beforehand.
			var historyRoot = PropertiesNodeAccessor.GetNodeWithCreation(externalFile.PropertiesRoot, HistoryRootNodeName);
			foreach (var historyEntry in historyEntries)
			{
				// The name is used as both the node key and the property key, so an entry without
				// a name cannot be stored or replaced.
				if (string.IsNullOrEmpty(historyEntry.Name))
				{
					throw new InvalidOperationException("Name of history entry not set");
				}
				// Each entry is given its own child node named after the entry, so writing an
				// entry with an existing name reuses that node.
				var entryNode = PropertiesNodeAccessor.GetNodeWithCreation(historyRoot, historyEntry.Name);
				entryNode.CreateProperty(historyEntry.Name, historyEntry.SerializeObject());
			}
		}

		/// <summary>
		/// Deserializes change history entries from property data.
		/// </summary>
		/// <param name="rootNode">change history root node</param>
		/// <returns>enumerable of history entries; not ordered</returns>
		private static IEnumerable<ChangeHistoryEntry> GetChangeHistoryEntries(IPropertiesNode rootNode)
		{
			// Every property of every child node is read as a serialized entry, so any other
			// property under History would fail to deserialize.
			var rawEntries = rootNode.Nodes.SelectMany(n => n.Properties.Select(p => p.Value.ToString().DeserializeToObject<ChangeHistoryEntry>()));
			return rawEntries;
		}
	}
}
