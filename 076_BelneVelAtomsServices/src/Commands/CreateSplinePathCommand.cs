namespace BelneVel.AtomsServices.Commands
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Syritia.ObjectStore;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.Path;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.ExtensionMethods.DotNet;

    /// <summary>
    /// This class is used to create a spline path.
    /// </summary>
    public class CreateSplinePathCommand : CommandBase
    {
        /// <summary>
        /// The base reference.
        /// </summary>
        private IFrameReference baseReference;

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
        /// Initializes a new instance of the <see cref="CreateSplinePathCommand"/> class.
        /// </summary>
        /// <param name="objectStore">The object store of the new command.</param>
        public CreateSplinePathCommand(IObjectStore objectStore)
            : base(objectStore)
        {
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
        /// Gets the command name. The command name may consist of ASCII characters, numbers and
        /// underscores and has to start with a letter or underscore.
        /// </summary>
        public override string CommandName
        {
            get
            {
                return "CreateSplinePathCommand";
            }
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "No idea how to fix this.")]
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.displayName))
                {
                    return this.displayName;
                }

                var currentCell = AtomsServicesComponent.GetWorkingCell(this.ObjectStore);
                if (currentCell == null)
                {
                    return string.Format("{0} 1", Resources.TxtPathStandard);
                }

                var standardPath = Resources.TxtPathStandard;
                return currentCell.Paths.Where(p => !p.IsAddAxPath()).Select(f => f.DisplayName).ToList().GetUniqueName(standardPath);
            }

            set
            {
                this.displayName = value;
            }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public IPath Path
        {
            get
            {
                return this.path;
            }

            set
            {
                this.path = value;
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
        /// Executes this command.
        /// </summary>
        protected override void DoExecute()
        {
            var cell = AtomsServicesComponent.GetWorkingCell(this.ObjectStore);

            // Unlike the axes command, a missing cell does not throw; the path is built and simply
            // not added.
            this.path = this.ObjectStore.CreateDomainObject<IPath>();

            this.path.DisplayName = this.DisplayName;
            this.path.PathType = PathType.Spline;
            this.path.TcpReference = this.tcpReference;
            this.path.FrameReference = this.baseReference;

            // Spline paths start with a "NextMotionNodeIndex" property of 0.
            AtomsServicesComponent.CreateProperty(this.path, "NextMotionNodeIndex", 0);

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
                            // One profile is added per parameter of every device interface of the
                            // active device.
                            var parameterProfile = this.path.ParameterProfiles.AddNew();
                            parameterProfile.Target = parameterDescription;
                        }
                    }
                }
            }

            // The path is only added when a working cell exists.
            cell?.Paths.Add(this.path);
        }
    }
}
