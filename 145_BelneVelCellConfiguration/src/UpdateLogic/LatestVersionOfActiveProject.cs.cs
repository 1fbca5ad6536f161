/*
 * Chooses the project for an update without asking the user, by reading the device's active
 * project through a device-info facade.
 */
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    public class LatestVersionOfActiveProject : IProjectInfoSelectionStrategy
    {
        private readonly IFacadeBuilder facadeBuilder;

        public LatestVersionOfActiveProject([NotNull]IFacadeBuilder facadeBuilder)
        {
            if (facadeBuilder == null)
            {
                throw new System.ArgumentNullException(nameof(facadeBuilder));
            }

            this.facadeBuilder = facadeBuilder;
        }

        /// <summary>
        /// Opens a facade for the device, reads its project list and returns ActiveProject as is,
        /// so the result is null when the device reports none; the using block disposes the facade
        /// before the value is returned.
        /// </summary>
        public ProjectInfo Select(DeviceInfo deviceInfo)
        {
            using (var deviceFacade = this.facadeBuilder.Create<IDeviceInfoFacade>(deviceInfo))
            {
                var projects = deviceFacade.GetProjects();
                var activeProjectInfo = projects.ActiveProject;

                return activeProjectInfo;
            }
        }
    }
}
