/*
 * Maps the three built-in tool Guids to their names in both directions through one dictionary. A
 * lookup of an unknown Guid gives null, and a name with no match gives Guid.Empty using
 * case-sensitive equality.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.AccessRights
{
	public static class KnownTools
	{
		#region Static members

		public static Guid GetToolGuid(string name)
		{
			foreach (var pair in Toolnames)
			{
				if (pair.Value.Equals(name))
				{
					return pair.Key;
				}
			}

			return Guid.Empty;
		}

		public static string GetToolName(Guid toolGuid)
		{
			if (!Toolnames.ContainsKey(toolGuid))
			{
				return null;
			}

			return Toolnames[toolGuid];
		}

		public static readonly Guid CatalogEditor = new Guid("{17545D3F-F273-4D49-9608-552BD662DFA6}");
		public static readonly Guid SmartHMI = new Guid("{EAD9BAC9-D558-4AB3-8821-2391DB978D68}");
		public static readonly string ToolNameCatalogEditor = "CatalogEditor";
		public static readonly string ToolNameSmartHmi = "SmartHMI";
		public static readonly string ToolNameWorkVisual = "WorkVisual";
		public static readonly Guid WorkVisual = new Guid("{2982F588-AD02-43D0-8BB1-B80046C2491C}");

		#endregion

		#region Instance Fields

		/// <summary>
		/// Static initializers run in declaration order, so this must stay below the Guid fields.
		/// Moved above them, every key would be Guid.Empty and the duplicate Add would fail during
		/// type initialization.
		/// </summary>
		internal static readonly Dictionary<Guid, string> Toolnames = new Dictionary<Guid, string>
		{
			{WorkVisual, ToolNameWorkVisual},
			{SmartHMI, ToolNameSmartHmi},
			{CatalogEditor, ToolNameCatalogEditor}
		};

		#endregion
	}
}
