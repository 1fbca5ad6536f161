/*
 * Exposes one kinematic node's axis configuration as lazily created property handles under "Mada",
 * plus two lists of child entries: home positions and workspace ranges. Each list is built on
 * first access over the shared properties accessor. The private factory methods turn every child
 * node into an AxisHomePosition or AxisWorkspaceRange, giving it an accessor obtained for that
 * node together with this object's access rights manager and context. Those child classes use an
 * empty root, so their values sit at paths such as "/Position" and "/Positive" on the child's
 * accessor. The node passed to the constructor is only stored and exposed to subclasses.
 */
using System;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices;
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class KinematicNodeParameters : NodeParameters, IKinematicNodeParameters
    {
        /// <summary>
        /// Same value as the inherited RootPath, so every handle here resolves to a path like
        /// "Mada/AxisType".
        /// </summary>
        private const string rootPath = "Mada";
        /// <summary>
        /// Kept for derived classes through KinematicNode; nothing in this class reads it.
        /// </summary>
        private readonly IKinematicNode kinematicNode;
        private IProperty<AxisTypeEnum> axisType;
        private IProperty<String> couplingGroupId;
        private IProperty<bool> driveSide;
        private IProperty<bool> emiInterfaceEnabled;
        private IPropertiesNodeList<IAxisHomePosition> homePositions;
        private IPropertiesNodeList<IAxisWorkspaceRange> workspaceRanges;
        private IProperty<string> interpolator;
        private IProperty<bool> interpolatorSimulation;
        private IProperty<bool> positionTrackerRequired;
        private IProperty<double> softwareBoundLower;
        private IProperty<double> softwareBoundUpper;
        private IProperty<double> rotationLimitLower;
        private IProperty<double> rotationLimitUpper;
        private IProperty<bool> forwardMastering;

        /// <summary>
        /// Initializes a new instance of the <see cref="KinematicNodeParameters"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="propertiesAccessor">The properties accessor.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        /// <param name="context">The environment context.</param>
        public KinematicNodeParameters(IKinematicNode node, 
            IPropertiesAccessor propertiesAccessor, 
            IAccessRightsManager accessRightsManager, 
            IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
            this.kinematicNode = node;
        }

        public IProperty<AxisTypeEnum> AxisType
        {
            get
            {
                // AxisType is struct-typed, so its handle is bound to the domain object rather
                // than to the properties accessor.
                return this.axisType
                    ?? (this.axisType = this.GetStrucPropertyDescription<AxisTypeEnum>(rootPath, "AxisType"));
            }
        }

        public IProperty<String> CouplingGroupId
        {
            get
            {
                
                return this.couplingGroupId
                    ?? (this.couplingGroupId = this.GetPropertyDescription<String>(rootPath, "CouplingGroupId"));
            }
        }

        public IProperty<bool> DriveSide
        {
            get
            {
                return this.driveSide
                    ?? (this.driveSide = this.GetPropertyDescription<bool>(rootPath, "DriveSide"));
            }
        }

        public IProperty<bool> EmiInterfaceEnabled
        {
            get
            {
                return this.emiInterfaceEnabled
                    ?? (this.emiInterfaceEnabled = this.GetPropertyDescription<bool>(rootPath, "EmiInterfaceEnabled"));
            }
        }

        public IPropertiesNodeList<IAxisHomePosition> HomePositions
        {
            get
            {
                // Built once with container path "Mada\HomePositions" and item name
                // "HomePosition"; later reads return the same list object.
                return this.homePositions ?? (this.homePositions =
                       new PropertiesNodeList<IAxisHomePosition>(this.PropertiesAccessor, CreateAxisHomePosition, rootPath + @"\HomePositions", "HomePosition"));
            }
        }

        public IPropertiesNodeList<IAxisWorkspaceRange> WorkspaceRanges
        {
            get
            {
                // Same lazy creation as HomePositions, written as an explicit null check; the list
                // uses container "Mada\WorkspaceRanges" and item name "WorkspaceRange".
                if (this.workspaceRanges == null)
                {
                    this.workspaceRanges =
                        new PropertiesNodeList<IAxisWorkspaceRange>(this.PropertiesAccessor, CreateAxisWorkspaceRange, rootPath + @"\WorkspaceRanges", "WorkspaceRange");
                }
                return this.workspaceRanges;
            }
        }

        /// <summary>
        /// String handle at "Mada/Interpolator"; its companion InterpolatorSimulation is a separate
        /// boolean handle.
        /// </summary>
        public IProperty<string> Interpolator
        {
            get
            {
                return this.interpolator
                    ?? (this.interpolator = this.GetPropertyDescription<string>(rootPath, "Interpolator"));
            }
        }

        public IProperty<bool> InterpolatorSimulation
        {
            get
            {
                return this.interpolatorSimulation
                    ?? (this.interpolatorSimulation = this.GetPropertyDescription<bool>(rootPath, "InterpolatorSimulation"));
            }
        }

        public IProperty<bool> PositionTrackerRequired
        {
            get
            {
                return this.positionTrackerRequired
                    ?? (this.positionTrackerRequired = this.GetPropertyDescription<bool>(rootPath, "PositionTrackerRequired"));
            }
        }

        /// <summary>
        /// Lower and upper software bounds are separate handles at "Mada/SoftwareBoundLower" and
        /// "Mada/SoftwareBoundUpper"; this class reads them independently and does not relate them.
        /// </summary>
        public IProperty<double> SoftwareBoundLower
        {
            get
            {
                return this.softwareBoundLower
                    ?? (this.softwareBoundLower = this.GetPropertyDescription<double>(rootPath, "SoftwareBoundLower"));
            }
        }

        public IProperty<double> SoftwareBoundUpper
        {
            get
            {
                return this.softwareBoundUpper
                    ?? (this.softwareBoundUpper = this.GetPropertyDescription<double>(rootPath, "SoftwareBoundUpper"));
            }
        }

        /// <summary>
        /// Rotation limits follow the same scheme at "Mada/RotationLimitLower" and
        /// "Mada/RotationLimitUpper", each cached on its own.
        /// </summary>
        public IProperty<double> RotationLimitLower
        {
            get
            {
                return this.rotationLimitLower
                    ?? (this.rotationLimitLower = this.GetPropertyDescription<double>(rootPath, "RotationLimitLower"));
            }
        }

        public IProperty<double> RotationLimitUpper
        {
            get
            {
                return this.rotationLimitUpper
                    ?? (this.rotationLimitUpper = this.GetPropertyDescription<double>(rootPath, "RotationLimitUpper"));
            }
        }

        public IProperty<bool> ForwardMastering
        {
            get
            {
                // Same lazy pattern without the this. prefix; the field is set on the first read
                // of "Mada/ForwardMastering".
                return forwardMastering ?? (forwardMastering = this.GetPropertyDescription<bool>(rootPath, "ForwardMastering"));
            }
        }

        protected IKinematicNode KinematicNode
        {
            get { return this.kinematicNode; }
        }

        /// <summary>
        /// Used by HomePositions for each child node; the new AxisHomePosition reads Position and
        /// Tolerance from "/Position" and "/Tolerance" on the accessor for that node.
        /// </summary>
        private IAxisHomePosition CreateAxisHomePosition(IPropertiesNode node)
        {
            return new AxisHomePosition(this.PropertiesAccessor.GetNodeAccessor(node), this.accessRightsManager, this.Context);
        }

        /// <summary>
        /// Counterpart for WorkspaceRanges; the AxisWorkspaceRange reads "/Positive", "/Negative"
        /// and "/WorkspaceNumber" from the node's accessor.
        /// </summary>
        private IAxisWorkspaceRange CreateAxisWorkspaceRange(IPropertiesNode node)
        {
            return new AxisWorkspaceRange(this.PropertiesAccessor.GetNodeAccessor(node), this.accessRightsManager, this.Context);
        }
    }
}
