using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.AccessRights;

using System;

namespace BelneVel.AtomsServices.DocumentProviders
{
	/// <summary>
	/// Derives editor visibility and write permission for an external file for one tool.
	/// </summary>
	public static class EditorAccessRightsHelper
	{
		public static bool IsInvisible(IExternalFile externalFile, IAccessRightsManager accessRightsManager, Guid toolGuid)
		{
			// Files with no access rights entries are always visible.
			if (externalFile.AccessRights.Count == 0)
			{
				// no AccessRights exist so we have full permissions for the file. The file is never invisible.
				return false;
			}

			AccessRights.AccessRights accessRights = accessRightsManager.GetAccessRightsForTool(externalFile, toolGuid);
			return ! accessRightsManager.IsVisible(accessRights);
		}

		public static bool IsWritable(IExternalFile externalFile, IAccessRightsManager accessRightsManager, Guid toolGuid)
		{
			// A manifest action of "None" and external addition both make the file read-only
			// before any access rights are checked.
			if (externalFile.Manifest.Action == "None")
			{
				// If the import is set to the external type. It can not be written
				return false;
			}

			if (externalFile.Manifest.AdditionType == ExternalFileAdditionType.External)
			{
				return false;
			}

			// With no access rights entries, only the manifest checks above can deny writing.
			if (externalFile.AccessRights.Count != 0)
			{
				AccessRights.AccessRights accessRights = accessRightsManager.GetAccessRightsForTool(externalFile, toolGuid);

				if (!accessRightsManager.IsWritable(accessRights))
				{
					return false;
				}
			}

			return true;

		}
	}
}
