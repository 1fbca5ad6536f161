/*
 * Holds one tool's access-rights change as a read-only triple: the tool Guid, the bits to clear
 * and the bits to set. AccessRightsManager.SetAccessRightsForTools applies the entries in list
 * order.
 */
using System;

namespace BelneVel.AtomsServices.AccessRights
{
	public class AccessRightEntry
	{
		public const AccessRights FullAccess = AccessRights.GrantAll;

		#region Constructors

		public AccessRightEntry(Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet)
		{
			this.ToolGuid = toolGuid;
			this.AccessRightsToReset = accessRightsToReset;
			this.AccessRightsToSet = accessRightsToSet;
		}

		#endregion

		public AccessRights AccessRightsToReset { get; private set; }
		public AccessRights AccessRightsToSet { get; private set; }
		public Guid ToolGuid { get; private set; }

		#region Other members

		public override string ToString()
		{
			// KnownTools.GetToolName returns null for an unregistered Guid, and string.Format
			// prints that as empty text after "Tool: ".
			return
				string.Format(
					"Tool: {0}, Reset: {1}, Set: {2}",
					KnownTools.GetToolName(this.ToolGuid),
					this.AccessRightsToReset,
					this.AccessRightsToSet
					);
		}

		#endregion
	}
}
