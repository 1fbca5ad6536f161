/*
 * Exposes a drive's configuration values as typed property handles, each addressed by a path under
 * the inherited root "Mada" and built through the NodeParameters helpers on first access. Every
 * getter follows the same pattern: the backing field starts null, the first read creates the
 * handle and stores it, and later reads return that same handle. Plain values such as doubles,
 * booleans and strings go through GetPropertyDescription, which binds to the properties accessor.
 * The struct-typed values SlaveType, DriveSimulationMode and AxisTypeExecution go through
 * GetStrucPropertyDescription, which binds to the accessor's domain object instead. The class
 * holds no values itself; they are read through the returned handles.
 */
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Exceptions;

namespace BelneVel.MadaConfiguration.Parameters
{
    public class DriveParameters : NodeParameters, IDriveParameters
    {
        /// <summary>
        /// Backing caches for the getters below; each stays null until its property is first read.
        /// </summary>
        private IProperty<double> extTorqueOfInertia;
        private IProperty<bool> ktCharacteristic;
        private IProperty<string> masteringType;
        private IProperty<double> maximalEnergy;
        private IProperty<DriveSimulationMode> motionDriverSimulation;
        private IProperty<double> positionLag;
        private IProperty<double> rampStopTime;
        private IProperty<double> continuousCurrent;
        private IProperty<double> continuousCurrentTime;
        private IProperty<double> rampUpTimeUnderLoad;
        private IProperty<bool> reversion;
        private IProperty<SlaveType> slaveType;
        private IProperty<double> speedLag;
        private IProperty<double> tensioning;
        private IProperty<double> torqueRatio;
        private IProperty<AxisTypeExecution> type;
        private IProperty<double> rampStopTimeWithBrake;
        private IProperty<double> swbTrqFactor;

        /// <summary>
        /// Forwards all three dependencies to NodeParameters, which keeps the access rights manager
        /// and context for the property handles it creates.
        /// </summary>
        public DriveParameters(IPropertiesAccessor propertiesAccessor, 
                               IAccessRightsManager accessRightsManager,
                               IEnvironmentContext environmentContext)
            : base(propertiesAccessor, accessRightsManager, environmentContext)
        {
        }

        public IProperty<double> ExtTorqueOfInertia
        {
            get
            {
                // The ?? keeps the first handle: on first read it resolves the path
                // "Mada/ExtTorqueOfInertia" and stores the result, so repeated reads do not build
                // new handles.
                return this.extTorqueOfInertia
                    ?? (this.extTorqueOfInertia = this.GetPropertyDescription<double>(RootPath, "ExtTorqueOfInertia"));
            }
        }

        public IProperty<string> MasteringType
        {
            get
            {
                return this.masteringType
                    ?? (this.masteringType = this.GetPropertyDescription<string>(RootPath, "MasteringType"));
            }
        }

        public IProperty<bool> KtCharacteristic
        {
            get
            {
                return this.ktCharacteristic
                    ?? (this.ktCharacteristic = this.GetPropertyDescription<bool>(RootPath, "KtCharacteristic"));
            }
        }

        public IProperty<double> MaximalEnergy
        {
            get
            {
                return this.maximalEnergy
                    ?? (this.maximalEnergy = this.GetPropertyDescription<double>(RootPath, "MaximalEnergy"));
            }
        }

        public IProperty<SlaveType> SlaveType
        {
            get
            {
                // Uses the struct variant, so the handle at path "Mada/SlaveType" is bound to the
                // domain object rather than to the properties accessor.
                return this.slaveType ?? (this.slaveType = GetStrucPropertyDescription<SlaveType>(RootPath, "SlaveType"));
            }
        }

        public IProperty<double> PositionLag
        {
            get
            {
                return this.positionLag
                    ?? (this.positionLag = this.GetPropertyDescription<double>(RootPath, "PositionLag"));
            }
        }

        public IProperty<double> Tensioning
        {
            get
            {
                return this.tensioning
                    ?? (this.tensioning = this.GetPropertyDescription<double>(RootPath, "Tensioning"));
            }
        }

        public IProperty<double> RampStopTime
        {
            get
            {
                return this.rampStopTime
                    ?? (this.rampStopTime = this.GetPropertyDescription<double>(RootPath, "RampStopTime"));
            }
        }

        /// <summary>
        /// Kept as a separate handle from RampStopTime at path "Mada/RampStopTimeWithBrake"; the
        /// two are created and cached independently.
        /// </summary>
        public IProperty<double> RampStopTimeWithBrake
        {
            get
            {
                return this.rampStopTimeWithBrake
                    ?? (this.rampStopTimeWithBrake = this.GetPropertyDescription<double>(RootPath, "RampStopTimeWithBrake"));
            }
        }
        /// <summary>
        /// Same lazy pattern; the name is used as given, producing the path "Mada/SwbTrqFactor".
        /// </summary>
        public IProperty<double> SwbTrqFactor
        {
            get
            {
                return this.swbTrqFactor
                    ?? (this.swbTrqFactor = this.GetPropertyDescription<double>(RootPath, "SwbTrqFactor"));
            }
        }

        /// <summary>
        /// ContinuousCurrent and ContinuousCurrentTime are two independent handles at
        /// "Mada/ContinuousCurrent" and "Mada/ContinuousCurrentTime"; reading one does not create
        /// the other.
        /// </summary>
        public IProperty<double> ContinuousCurrent
        {
            get
            {
                return this.continuousCurrent
                    ?? (this.continuousCurrent = this.GetPropertyDescription<double>(RootPath, "ContinuousCurrent"));
            }
        }

        public IProperty<double> ContinuousCurrentTime
        {
            get
            {
                return this.continuousCurrentTime
                    ?? (this.continuousCurrentTime = this.GetPropertyDescription<double>(RootPath, "ContinuousCurrentTime"));
            }
        }

        public IProperty<double> RampUpTimeUnderLoad
        {
            get
            {
                return this.rampUpTimeUnderLoad
                    ?? (this.rampUpTimeUnderLoad = this.GetPropertyDescription<double>(RootPath, "RampUpTimeUnderLoad"));
            }
        }

        public IProperty<bool> Reversion
        {
            get
            {
                // Boolean handle at "Mada/Reversion"; whether the entry exists is reported by the
                // handle itself, as AxisWorkspaceRange.ToString checks through Exists.
                return this.reversion
                    ?? (this.reversion = this.GetPropertyDescription<bool>(RootPath, "Reversion"));
            }
        }

        public IProperty<DriveSimulationMode> MotionDriverSimulation
        {
            get
            {
                // Struct-typed like SlaveType and Type, so it is built on the domain object with
                // path "Mada/MotionDriverSimulation".
                return this.motionDriverSimulation
                    ?? (this.motionDriverSimulation = this.GetStrucPropertyDescription<DriveSimulationMode>(RootPath, "MotionDriverSimulation"));
            }
        }

        public IProperty<double> SpeedLag
        {
            get
            {
                return this.speedLag
                    ?? (this.speedLag = this.GetPropertyDescription<double>(RootPath, "SpeedLag"));
            }
        }

        public IProperty<double> TorqueRatio
        {
            get
            {
                return this.torqueRatio
                    ?? (this.torqueRatio = this.GetPropertyDescription<double>(RootPath, "TorqueRatio"));
            }
        }

        public IProperty<AxisTypeExecution> Type
        {
            get
            {
                // Struct-typed handle at "Mada/Type", created once through the struct helper and
                // reused like the others.
                return this.type
                    ?? (this.type = this.GetStrucPropertyDescription<AxisTypeExecution>(RootPath, "Type"));
            }
        }
    }
}
