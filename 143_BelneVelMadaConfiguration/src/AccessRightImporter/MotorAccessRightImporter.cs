/*
 * Motor importer whose ImportAccessRights calls the rights manager from the base class once per
 * tool, for three tools, on the same motor. Each call passes the reset mask 0xFFFF and the set
 * mask 0.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    internal class MotorAccessRightImporter : AccessRightsImporterBase
    {
        #region Private fields

        private readonly IMotor motor;

        #endregion


        #region Construction

        public MotorAccessRightImporter(
            [NotNull] IMotor motor,
            IEnvironmentContext environmentContext,
            IParametersFactory parametersFactory,
            IAccessRightImporterFactory importerFactory,
            IAccessRightsManager accessRightsManager,
            IPropertiesAccessor propertiesAccessor)
            : base(accessRightsManager, environmentContext, importerFactory, parametersFactory,
                   propertiesAccessor)
        {
            // The base constructor has already run when a null motor is rejected here.
            this.motor = motor ?? throw new System.ArgumentNullException("motor");
        }

        #endregion


        #region IAccessRightImporter

        public override void ImportAccessRights()
        {
            // An int constant other than zero needs an explicit cast to become an enum value.
            const AccessRights AccessRightsToReset = (AccessRights) 0xFFFF;
            // The literal zero converts implicitly to any enum type, so no cast is needed.
            const AccessRights AccessRightsToSet = 0x0000;

            RightsManager.SetAccessRightsForTool(motor, KnownTools.SmartHMI, AccessRightsToReset, AccessRightsToSet);
            RightsManager.SetAccessRightsForTool(motor, KnownTools.WorkVisual, AccessRightsToReset, AccessRightsToSet);
            RightsManager.SetAccessRightsForTool(motor, KnownTools.CatalogEditor, AccessRightsToReset, AccessRightsToSet);
        }

        #endregion
    }
}
