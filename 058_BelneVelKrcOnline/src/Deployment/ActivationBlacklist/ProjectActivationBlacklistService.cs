/*
 * Records device base addresses per project controller, for the project that was current on the
 * first addition, and answers whether a given controller and device are on that list.
 * AddToBlackList fixes the project identifier on its first call and groups addresses by controller
 * identifier, ignoring case. IsBlacklisted matches only when the device's current project equals
 * that stored identifier. Reset clears both the items and the project identifier, so the next
 * addition can pick a new project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.KrcOnline.Deployment.ActivationBlacklist
{
    public class ProjectActivationBlacklistService : IProjectActivationBlacklistService
    {
        private string projectIdentifier;

        private readonly List<ProjectActivationBlacklistItem> blacklistItems = new List<ProjectActivationBlacklistItem>();

        public bool IsBlacklisted(IDeviceController deviceController, FullDeviceInfo deviceInfo)
        {
            if (deviceController == null || deviceInfo == null)
            {
                return false;
            }

            if (deviceInfo.BaseAddress == null || deviceInfo.CurrentProjectId == null)
            {
                return false;
            }

            // Before any AddToBlackList call the stored identifier is null, and CurrentProjectId
            // was checked for null above, so nothing is reported.
            if (this.projectIdentifier != deviceInfo.CurrentProjectId)
            {
                return false;
            }

            // This lookup compares controller identifiers with case-sensitive equality, unlike the
            // match in AddToBlackList, which ignores case.
            var blacklistItem = this.blacklistItems.SingleOrDefault(x => x.ProjectControllerIdentifier == deviceController.Identifier);

            return blacklistItem != null &&
                   blacklistItem.KrcIdentifiers.Any(x => x == deviceInfo.BaseAddress);
        }

        public void Reset()
        {
            this.blacklistItems.Clear();
            this.projectIdentifier = null;
        }

        public void AddToBlackList(FullDeviceInfo deviceInfo, ProjectInfo projectToActivate)
        {
            if (string.IsNullOrEmpty(this.projectIdentifier))
            {
                this.projectIdentifier = deviceInfo.CurrentProjectId;
            }

            var projectControllerIdentifier = projectToActivate.DeviceId;
            var existingProjectItem =
                this.blacklistItems.SingleOrDefault(
                    x => x.ProjectControllerIdentifier.Equals(projectControllerIdentifier, StringComparison.InvariantCultureIgnoreCase));

            if (existingProjectItem == null)
            {
                existingProjectItem = new ProjectActivationBlacklistItem { ProjectControllerIdentifier = projectControllerIdentifier };
                this.blacklistItems.Add(existingProjectItem);
            }

            // Adding the same address twice appends it again; the list is not deduplicated.
            existingProjectItem.KrcIdentifiers.Add(deviceInfo.BaseAddress);
        }
    }
}
