/*
 * Turns tool and base references into merge elements for comparison. Create asks the tool-base
 * management whether the candidate is a tool or a base. It then builds a ToolMergeElement or
 * BaseMergeElement with the frame, the interpolation mode as type, a parent description, the
 * undefined flag and an icon. FindParent builds the parent description by wrapping the TCP or
 * geometric frame together with a description of its physical root object; base elements also
 * receive their first external offset driver connection. Parent and owner icons are wrapped in
 * Lazy, so the icon provider runs only when a value is first read.
 */
namespace BelneVel.ToolBaseManagement.Merge.Compare
{
    using System;
    using System.Diagnostics;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.Atoms.Kinematic;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.PhysicalObject;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.ToolBaseManagement.Merge.ViewModel;
    using BelneVel.ToolBaseManagement.ToolBaseManagementService;
    using BelneVel.ToolBaseManagement.ViewModel;

    /// <summary>
    /// Creates the different <see cref="ToolBaseMergeElement"/>'s.
    /// </summary>
    internal class ToolBaseMergeDataFactory : IToolBaseMergeDataFactory
    {
        /// <summary>
        /// The tool-base management.
        /// </summary>
        private readonly IToolBaseManagement toolBaseManagement;

        /// <summary>
        /// The trace logger.
        /// </summary>
        private ITraceLogger traceLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBaseMergeDataFactory" /> class.
        /// </summary>
        /// <param name="toolBaseManagement">The tool base management.</param>
        /// <param name="iconProvider">The icon provider.</param>
        public ToolBaseMergeDataFactory(IToolBaseManagement toolBaseManagement, IToolBaseIconProvider iconProvider)
        {
            // The provider can be replaced later through the IconProvider setter. CreateBase and
            // CreateTool read it with ?., so a null provider gives those elements a null Icon.
            this.IconProvider = iconProvider;
            this.toolBaseManagement = toolBaseManagement;
        }

        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="candidate">The candidate <see cref="IFrameTcpBaseReference"/>.</param>
        /// <returns>
        /// The <see cref="ToolBaseMergeElement"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">If <see cref="IFrameTcpBaseReference"/> is null.</exception>
        public ToolBaseMergeElement Create([NotNull] IFrameTcpBaseReference candidate)
        {
            // Null is rejected before any lookup against the tool-base management.
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            // Tool is tested before base, so a candidate that passes both checks becomes a
            // ToolMergeElement.
            if (this.toolBaseManagement.IsTool(candidate))
            {
                // The using block disposes the bracket only after CreateTool returns, so all
                // logging done inside CreateTool happens while the bracket is open.
                using (this.TraceLogger.CreateBracket(TraceEventType.Verbose, "Creating ToolMergeElement"))
                {
                    return this.CreateTool(candidate);
                }
            }

            if (this.toolBaseManagement.IsBase(candidate))
            {
                using (this.TraceLogger.CreateBracket(TraceEventType.Verbose, "Creating BaseMergeElement"))
                {
                    return this.CreateBase(candidate);
                }
            }


            // Reached when the candidate is neither a tool nor a base.
            throw new ArgumentOutOfRangeException(nameof(candidate), "Type of parameter is not a valid parameter.");
        }

        /// <summary>
        /// Gets the icon provider.
        /// </summary>
        /// <value>
        /// The icon provider.
        /// </value>
        public IToolBaseIconProvider IconProvider { get; set; }

        /// <summary>
        /// Gets the instance of TraceLogger.
        /// </summary>
        public ITraceLogger TraceLogger => this.traceLogger ?? (this.traceLogger = LoggerFactory.GetLogger(this.GetType()));

        /// <summary>
        /// Returns Flange when the object is held by a machine whose IsRobot is true. Returns World
        /// when there is no holding machine or the holding machine is not a robot.
        /// </summary>
        private static MountingPositions GetMountingPosition(IPhysicalObject physicalRootObject)
        {
            IKinematicMachine holdingmachine = physicalRootObject.GetHoldingMachine();
            if (holdingmachine != null && holdingmachine.IsRobot)
            {
                return MountingPositions.Flange;
            }

            return MountingPositions.World;
        }

        private ToolBaseMergeElement CreateBase(IFrameTcpBaseReference candidate)
        {
            // Type receives the interpolation-mode string from the tool-base management. Parent,
            // the external offset connection, the undefined flag and the icon are set in the
            // object initializer, which runs after the constructor.
            var md = new BaseMergeElement(
                candidate.Index,
                candidate.DisplayName,
                candidate.Frame,
                this.toolBaseManagement.GetInterpolationMode(candidate))
                {
                    Parent = this.FindParent(candidate),
                    ExternalOffsetDriverDriverConnection = this.FindExternalOffsetDevice(candidate),
                    IsUndefined = ToolBaseHelper.IsUndefinedObject(candidate),
                    Icon = this.IconProvider?.GetIcon(candidate)
                };
            // Logged after construction, so md.Type and md.Parent show the values actually stored
            // on the element.
            this.TraceLogger.Info("DisplayName = {0}", candidate.DisplayName);
            this.TraceLogger.Debug("Type = {0}", candidate.GetType().FullName);
            this.TraceLogger.Debug("InterpolationMode = {0}", md.Type);
            this.TraceLogger.Debug("IsUndefined = {0}", md.IsUndefined);
            this.TraceLogger.Debug("HasParent = {0}", md.Parent != null);
            return md;
        }

        private IObjectDescription CreateObjectDescription(IPhysicalObject physicalRootObject)
        {
            // Kinematic machines get a MachineDescription, which ToolBaseMergeNode.SupportsMerge
            // refuses when it appears on the source's parent. Every other root object gets a
            // PhysicalObjectDescription. Both carry the name, origin, default load data and
            // mounting position.
            if (physicalRootObject is IKinematicMachine)
            {
                return new MachineDescription(
                           physicalRootObject.DisplayName,
                           physicalRootObject.Origin,
                           physicalRootObject.DefaultLoadData,
                           GetMountingPosition(physicalRootObject))
                           {
                               Icon = new Lazy<object>(() => this.IconProvider.GetIcon(physicalRootObject))
                           };
            }

            return new PhysicalObjectDescription(
                       physicalRootObject.DisplayName,
                       physicalRootObject.Origin,
                       physicalRootObject.DefaultLoadData,
                       GetMountingPosition(physicalRootObject))
                       {
                           Icon = new Lazy<object>(() => this.IconProvider.GetIcon(physicalRootObject))
                       };
        }

        private ToolBaseMergeElement CreateTool(IFrameTcpBaseReference candidate)
        {
            // Besides the shared fields, a tool carries load data and the Ldc reaction, and its
            // LoadDataDeterminationViewModel copies the candidate's load mode. IsSupported is true
            // only when the candidate has a controller and ToolBaseHelper accepts that
            // controller's firmware version; without a controller, the firmware is never queried.
            ToolBaseMergeElement md = new ToolMergeElement(
                candidate.Index,
                candidate.DisplayName,
                candidate.Frame,
                this.toolBaseManagement.GetInterpolationMode(candidate),
                candidate.LoadData,
                candidate.Ldc)
                {
                    Parent = this.FindParent(candidate),
                    IsUndefined = ToolBaseHelper.IsUndefinedObject(candidate),
                    Icon = this.IconProvider?.GetIcon(candidate),
                    LoadDataDeterminationViewModel = new LoadDataDeterminationViewModel
                                                         {
                                                             Mode = candidate.LoadMode,
                                                             IsSupported = candidate.Controller != null
                                                                           && ToolBaseHelper
                                                                               .IsExtendedLoadDataSupported(
                                                                                   candidate.Controller
                                                                                       .GetFirmwareVersion())
                                                         }
                };
            this.TraceLogger.Info("DisplayName = {0}", candidate.DisplayName);
            this.TraceLogger.Debug("Type = {0}", candidate.GetType().FullName);
            this.TraceLogger.Debug("InterpolationMode = {0}", md.Type);
            this.TraceLogger.Debug("IsUndefined = {0}", md.IsUndefined);
            this.TraceLogger.Debug("HasParent = {0}", md.Parent != null);
            return md;
        }

        private ExternalOffsetDriverConnectionDescription FindExternalOffsetDevice(IFrameTcpBaseReference candidate)
        {
            // Materialised once, so Any and First do not enumerate the connection source twice.
            var connections = candidate.GetConnections<IExternalOffsetDriverConnection>().ToList();
            if (!connections.Any())
            {
                return null;
            }

            // Only the first connection is used; any further connections are ignored.
            var conn = connections.First();
            // If the sink is not an IExternalOffsetDriver, no connection description is produced
            // at all.
            var driver = conn.Sink as IExternalOffsetDriver;
            if (driver == null)
            {
                return null;
            }

            // Captures the driver's settings together with the display name of the kinematic
            // machine that owns the driver's kinematic node.
            var driverDescription = new ExternalOffsetDriverDescription(
                driver.KinematicNode.KinematicMachine.DisplayName,
                driver.DisplayName,
                driver.Sidestep,
                driver.SidestepDistance,
                driver.PointOfInterest,
                driver.SoftwareEndBarrier,
                driver.IsStatic,
                driver.Debug)
                                    {
                                        Icon = this.IconProvider.GetIcon(driver)
                                    };
            // Pairs the connection's offset with the driver description and carries the
            // connection's own icon.
            return new ExternalOffsetDriverConnectionDescription(conn.Offset, driverDescription)
                       {
                           Icon = this.IconProvider.GetIcon(conn)
                       };
        }

        /// <summary>
        /// Tries the TCP path first, then the geometric frame path, and each path needs a physical
        /// root object. Otherwise null is returned, and the element's HasDependency is false.
        /// </summary>
        private IParentDescription FindParent(IFrameTcpBaseReference candidate)
        {
            var tcpRef = candidate as ITcpReference;
            var tcp = tcpRef?.Tcp;
            if (tcp?.PhysicalRootObject != null)
            {
                // The TCP's offset, not the candidate's frame, becomes the description's frame.
                return new TcpDescription(tcp.DisplayName, tcp.Offset, tcp.DefaultLoadData, this.CreateObjectDescription(tcp.PhysicalRootObject))
                           {
                               Icon = new Lazy<object>(() => this.IconProvider.GetIcon(tcp))
                           };
            }

            var frameRef = candidate as IFrameReference;
            var geometricFrame = frameRef?.GeometricFrame;
            if (geometricFrame?.PhysicalRootObject != null)
            {
                return new FrameDescription(
                           geometricFrame.DisplayName,
                           geometricFrame.Offset,
                           this.CreateObjectDescription(geometricFrame.PhysicalRootObject))
                           {
                               Icon =
                                   new Lazy<object>(
                                   () => this.IconProvider.GetIcon(geometricFrame))
                           };
            }

            //// for tcpRef without tcp and frameRef without frame
            return null;
        }
    }
}
