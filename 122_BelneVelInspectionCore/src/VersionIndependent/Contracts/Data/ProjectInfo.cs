using System.Collections.Generic;
using Syritia.Components;
using BelneVel.Atoms.Device;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data
{
    /// <summary>
    ///     Contains project information.
    /// </summary>
    public class ProjectInfo
    {
        /// <summary>
        /// Both collections start empty, so callers can enumerate them without a null check unless
        /// a setter replaces them.
        /// </summary>
        public ProjectInfo()
        {
            InspectionPlans = new List<InspectionPlan>();
            DeviceControllers = new List<IDeviceController>();
        }

        /// <summary>
        /// The controllers of the project being inspected.
        /// </summary>
        public IEnumerable<IDeviceController> DeviceControllers
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the inspection plans.
        /// </summary>
        /// <value>
        ///     The inspection plans.
        /// </value>
        public IEnumerable<InspectionPlan> InspectionPlans
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the name of the project.
        /// </summary>
        /// <value>
        ///     The name of the project.
        /// </value>
        public string ProjectName
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the project path.
        /// </summary>
        /// <value>
        ///     The project path.
        /// </value>
        public string ProjectPath
        {
            get;
            set;
        }

        /// <summary>
        /// Kept separately from ProjectPath, so the project can be inspected at another location
        /// than where it came from.
        /// </summary>
        public string OriginalProjectPath
        {
            get;
            set;
        }

        public ISolutionInfoService SolutionInfoService
        {
            get;
            set;
        }
    }
}
