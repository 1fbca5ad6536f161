/*
 * Lazily built accessors for an external kinematic machine's pedestal, robot and tender carriage
 * data. All of them share the properties accessor, rights manager and context given to the base
 * class.
 */
#region

using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters.LinearUnit;

#endregion

namespace BelneVel.MadaConfiguration.Parameters
{
    internal class ExternalKinematicMachineParameters : NodeParameters, IExternalKinematicMachineParameters
    {
        private const string TendersPath = "Tenders";

        public ExternalKinematicMachineParameters(IPropertiesAccessor propertiesAccessor,
                                                  IAccessRightsManager accessRightsManager,
                                                  IEnvironmentContext context) : base(propertiesAccessor,
                                                                                      accessRightsManager,
                                                                                      context)
        {
        }

        private IProperty<PedestalStruct> pedestal;
        /// <summary>
        /// The pedestal is read as one struct property named "Pedestal" on this node's own level,
        /// because the path is empty. It is created on first access and cached.
        /// </summary>
        public IProperty<PedestalStruct> Pedestal => pedestal ?? (pedestal = GetStrucPropertyDescription<PedestalStruct>(string.Empty, "Pedestal"));

        private TenderCarriageList tenders;
        /// <summary>
        /// Wraps the same accessor in a TenderCarriageList, which reads the "Tenders" child nodes.
        /// It is built once and then reused.
        /// </summary>
        public TenderCarriageList Tenders => tenders ?? (tenders = new TenderCarriageList(PropertiesAccessor, accessRightsManager, Context));

        private IProperty<RobotStruct> robot;
        /// <summary>
        /// Read like the pedestal: a struct property named "Robot" on this node's own level.
        /// </summary>
        public IProperty<RobotStruct> Robot => robot ?? (robot = GetStrucPropertyDescription<RobotStruct>(string.Empty, "Robot"));
    }
}
