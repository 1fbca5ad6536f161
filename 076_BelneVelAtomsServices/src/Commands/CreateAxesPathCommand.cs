namespace BelneVel.AtomsServices.Commands
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;

    using Syritia.ObjectStore;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.Path;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.ExtensionMethods.DotNet;

    /// <summary>
    /// This class is used to create an axes path.
    /// </summary>
    public class CreateAxesPathCommand : CommandBase
    {
        /// <summary>
        /// The display name.
        /// </summary>
        private string displayName;

        /// <summary>
        /// The path.
        /// </summary>
        private IPath path;

        /// <summary>
        /// The TCP reference.
        /// </summary>
        private ITcpReference tcpReference;

        /// <summary>
        /// The base reference.
        /// </summary>
        private IFrameReference baseReference;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateAxesPathCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store of the new command.</param>
        public CreateAxesPathCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the command name. The command name may consist of ASCII characters, numbers and
        /// underscores and has to start with a letter or underscore.
        /// </summary>
        public override string CommandName
        {
            get { return "CreateAxesPathCommand"; }
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <exception cref="InvalidOperationException">The current cell must not be null.</exception>
        protected override void DoExecute()
        {
            // The cell is fetched first so that a missing cell throws before any path object is
            // created.
            var cell = AtomsServicesComponent.GetWorkingCell(this.ObjectStore);

            if (cell == null)
            {
                throw new InvalidOperationException("The current cell must not be null");
            }

            var pathList = cell.Paths;

            // The path gets the stored references as they are; both may be null and are not
            // checked.
            this.path = (IPath)this.ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IPath));
            this.path.DisplayName = this.DisplayName;
            this.path.TcpReference = this.tcpReference;
            this.path.FrameReference = this.baseReference;
            // Axes paths are marked by type only; unlike spline paths no "NextMotionNodeIndex"
            // property is created.
            this.path.PathType = PathType.Axes;

            // Parameter profiles are only built when the TCP reference belongs to an active
            // device; otherwise the path has none.
            if (this.TcpReference != null)
            {
                // This cast throws InvalidCastException if the TCP reference is not an
                // IFrameTcpBaseReference.
                var deviceController = this.TcpReference.PhysicalObject as IActiveDevice;

                if (deviceController != null)
                {
                    foreach (var deviceInterface in deviceController.DeviceInterfaces)
                    {
                        foreach (var parameterDescription in deviceInterface.Parameters)
                        {
                            // One profile is added per parameter of every device interface, so
                            // duplicate parameters across interfaces give duplicate profiles.
                            var parameterProfile = this.path.ParameterProfiles.AddNew();
                            parameterProfile.Target = parameterDescription;
                        }
                    }
                }
            }

            // The path joins the cell only after it is fully built.
            pathList.Add(this.path);
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "No idea how to fix this.")]
        public string DisplayName
        {
            get
            {
                // An empty name counts as unset and falls back to a generated name.
                if (!string.IsNullOrEmpty(this.displayName))
                {
                    return this.displayName;
                }

                var currentCell = AtomsServicesComponent.GetWorkingCell(this.ObjectStore);

                if (currentCell == null)
                {
                    // Without a working cell the name is the standard text followed by " 1".
                    return string.Format("{0} 1", Resources.TxtPathStandard);
                }

                var standardPath = Resources.TxtPathStandard;
                // Paths for which IsAddAxPath is true are left out, so their names do not affect
                // the generated unique name.
                return currentCell.Paths.Where(p => !p.IsAddAxPath()).Select(f => f.DisplayName).ToList().GetUniqueName(standardPath);
            }

            set
            {
                this.displayName = value;
            }
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        public IPath Path
        {
            get
            {
                return this.path;
            }
        }

        /// <summary>
        /// Gets or sets the TCP reference.
        /// </summary>
        public ITcpReference TcpReference
        {
            get
            {
                return this.tcpReference;
            }

            set
            {
                this.tcpReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the base reference.
        /// </summary>
        public IFrameReference BaseReference
        {
            get
            {
                return this.baseReference;
            }

            set
            {
                this.baseReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the kinematic machine.
        /// </summary>
        [Obsolete("The machine is not used anymore.")]
        public IKinematicMachine KinematicMachine { get; set; }
    }
}
