/*
 * Holds the projects reported by one device, built either from a current projects response, from a
 * legacy package-states response, or from explicit values. Each constructor stores the device as a
 * FullDeviceInfo, keeping the given object when it already is one and otherwise building one from
 * it. All properties are set only during construction.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade {
    /// <summary>
    /// Represents the collection of projects on a device
    /// </summary>
    public class DeviceProjects {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceProjects"/> class.
        /// </summary>
        /// <param name="activeProject">The active project.</param>
        /// <param name="baseProject">Base project.</param>
        /// <param name="initialProject">Initial Project.</param>
        /// <param name="package">Package project.</param>
        /// <param name="projectInfos">The projects.</param>
        /// <param name="device">Device where to get the projects from.</param>
        public DeviceProjects(
            ProjectInfo activeProject,
            ProjectInfo baseProject,
            ProjectInfo initialProject,
            ProjectInfo package,
            IEnumerable<ProjectInfo> projectInfos,
            DeviceInfo device) {
            this.Device = device as FullDeviceInfo ?? new FullDeviceInfo(device);
            this.ActiveProject = activeProject;
            this.BaseProject = baseProject;
            this.InitialProject = initialProject;
            this.Package = package;
            // Copied into a new array, so later changes to the source sequence do not show here; a
            // null projectInfos makes ToArray throw ArgumentNullException.
            this.Projects = projectInfos.ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceProjects"/> class.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="device">Device where to get the projects from.</param>
        public DeviceProjects(ResponseGetProjects response, DeviceInfo device) {
            this.Device = device as FullDeviceInfo ?? new FullDeviceInfo(device);
            this.ActiveProject = response.ActiveProject;
            this.BaseProject = response.BaseProject;
            this.InitialProject = response.InitialProject;
            this.Package = response.Package;
            // Projects is a new array taken from the response, while the four single projects are
            // the same ProjectInfo objects the response holds.
            this.Projects = response.Projects.ToArray();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceProjects"/> class.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="device">Device where to get the projects from.</param>
        public DeviceProjects(ResponseGetPackageStates response, DeviceInfo device) {
            this.Device = device as FullDeviceInfo ?? new FullDeviceInfo(device);

            // A response without package states yields an empty Projects array, and ActiveProject,
            // BaseProject, InitialProject and Package all stay null.
            if (response.PackageStates == null) {
                this.Projects = new ProjectInfo[0];
                return;
            }

            var projects = new List<ProjectInfo>(response.PackageStates.Count);
            // The Selected entry becomes ActiveProject and is left out of Projects, while every
            // other entry goes into Projects in response order. For example, states A, B
            // (Selected), C give ActiveProject B and Projects [A, C]. If several entries are
            // Selected, the last one wins. BaseProject, InitialProject and Package are never set
            // on this path.
            foreach (var packageStateInfo in response.PackageStates) {
                var projectInfo = packageStateInfo.ProjectInfo;
                // In this response the pinned flag sits on the package state, so it is copied onto
                // the ProjectInfo itself, which changes the object held by the response.
                projectInfo.IsPinned = packageStateInfo.PackageState.IsPinned;
                if (packageStateInfo.PackageState.State == ProjectState.Selected) {
                    this.ActiveProject = projectInfo;
                } else {
                    projects.Add(projectInfo);
                }
            }

            this.Projects = projects.ToArray();
        }

        /// <summary>
        /// Gets the active project.
        /// </summary>
        public ProjectInfo ActiveProject { get; private set; }

        /// <summary>
        /// Gets the base project.
        /// </summary>
        public ProjectInfo BaseProject { get; private set; }

        /// <summary>
        /// Gets the device.
        /// </summary>
        public FullDeviceInfo Device { get; private set; }

        /// <summary>
        /// Gets the Initial Project.
        /// </summary>
        public ProjectInfo InitialProject { get; private set; }

        /// <summary>
        /// Gets the Package Project.
        /// </summary>
        public ProjectInfo Package { get; private set; }

        /// <summary>
        /// Gets the projects.
        /// </summary>
        public ProjectInfo[] Projects { get; private set; }
    }
}
