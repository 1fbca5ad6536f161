using System.Collections.Generic;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// State of one copy of an object tree: the root the copy goes to and which copy each original became.
	/// </summary>
	public class CopyArguments
	{
		private readonly Dictionary<AutomationObject, AutomationObject> copies = new Dictionary<AutomationObject, AutomationObject>();

		public CopyArguments(AutomationRoot targetRoot)
		{
			this.TargetRoot = targetRoot;
		}

		public AutomationRoot TargetRoot { get; }

		internal IEnumerable<KeyValuePair<AutomationObject, AutomationObject>> Copies => new List<KeyValuePair<AutomationObject, AutomationObject>>(this.copies);

		internal void Map(AutomationObject original, AutomationObject copy)
		{
			this.copies[original] = copy;
		}

		internal AutomationObject CopyOf(AutomationObject original)
		{
			return original != null && this.copies.TryGetValue(original, out var copy) ? copy : null;
		}
	}
}
