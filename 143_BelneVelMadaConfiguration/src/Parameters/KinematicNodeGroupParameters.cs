/*
 * Defines the parameters of a kinematic node group. The base class only passes its properties
 * accessor, access rights manager and environment context on to NodeParameters. The derived class
 * adds three typed properties. Each property is looked up with GetStrucPropertyDescription under
 * RootPathKrc, using a name taken from the matching interface member. The result is kept in a
 * backing field on first read, so later reads reuse the same object.
 */
using BelneVel.AtomsServices.KinematicMachineServices;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Parameters
{
    using AtomsServices.AccessRights;
    using AtomsServices.Interfaces;

    /// <summary>
    /// KinematicGroup in the LandaliaKinematicmachine of Atoms
    /// </summary>
    public class KinematicNodeGroupParameters : NodeParameters, IKinematicNodeGroupParameters
    {
        public KinematicNodeGroupParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }

    }
    /// <summary>
    /// Parameters for a KinematicGroup in the LandaliaKinematicmachine of Atoms. Used by KRC.
    /// </summary>
    public class KinematicNodeGroupParametersKrc : KinematicNodeGroupParameters, IKinematicNodeGroupParametersKrc
    {
        /// <summary>
        /// Using nameof keeps each lookup key equal to the interface member's name, for example
        /// "GroupType", even if that member is renamed.
        /// </summary>
        public const string GroupTypeName = nameof(IKinematicNodeGroupParametersKrc.GroupType);
        public const string MainAxisModelName = nameof(IKinematicNodeGroupParametersKrc.MainAxisModel);
        public const string WristAxisModelName = nameof(IKinematicNodeGroupParametersKrc.WristAxisModel);

        public KinematicNodeGroupParametersKrc(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }
        /// <summary>
        /// This is the cache for GroupType and stays null until the first read.
        /// </summary>
        IProperty<KinematicGroupType> kinematicGroupType;
        /// <summary>
        /// KinematicGroupType
        /// </summary>
        public IProperty<KinematicGroupType> GroupType
        {
            get
            {
                // The assignment inside ?? runs only while the field is null, so if the lookup
                // returns null, the next read looks it up again.
                return kinematicGroupType ?? (kinematicGroupType = this.GetStrucPropertyDescription<KinematicGroupType>(RootPathKrc, GroupTypeName));
            }
        }

        IProperty<MainAxisModelType> mainAxisModel;
        /// <summary>
        /// MainAxisModelType
        /// </summary>
        public IProperty<MainAxisModelType> MainAxisModel
        {
            get
            {
                return mainAxisModel ?? (mainAxisModel = this.GetStrucPropertyDescription<MainAxisModelType>(RootPathKrc, MainAxisModelName));
            }
        }

        IProperty<WristAxisModelType> wristAxisModel;
        /// <summary>
        /// WristAxisModel
        /// </summary>
        public IProperty<WristAxisModelType> WristAxisModel
        {
            get
            {
                return wristAxisModel ?? (wristAxisModel = this.GetStrucPropertyDescription<WristAxisModelType>(RootPathKrc, WristAxisModelName));
            }
        }
    }

}
