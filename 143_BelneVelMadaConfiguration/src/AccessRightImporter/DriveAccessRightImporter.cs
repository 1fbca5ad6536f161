/*
 * Sets per-tool access rights on one drive and on everything beneath it. ImportAccessRights first
 * decides whether the drive counts as Landalia, then loads the drive's parameter set once. With
 * that flag it sets rights on the drive node, its filters and its individual parameters, then its
 * control parameter sets, motor and servo. Last, it hands each slave drive to an importer obtained
 * from the factory. All rights are written through the inherited RightsManager and SetAccessRights
 * helpers, so the base class's manager, context and factories are shared by every step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using JetBrains.Annotations;

namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    /// <summary>
    /// Assigns tool access rights to a drive, its parameters, motor, servo and slave drives.
    /// Stricter rights apply to Landalia drives.
    /// </summary>
    internal class DriveAccessRightImporter
        : AccessRightsImporterBase
    {
        /// <summary>
        /// The drive whose rights are imported; the constructor sets it and guarantees it is
        /// non-null.
        /// </summary>
        private readonly IDrive drive;

        public DriveAccessRightImporter([NotNull] IDrive drive,
                                        IEnvironmentContext environmentContext,
                                        IParametersFactory parametersFactory,
                                        IAccessRightImporterFactory importerFactory,
                                        IAccessRightsManager accessRightsManager,
                                        IPropertiesAccessor propertiesAccessor)
            : base(accessRightsManager, environmentContext, importerFactory, parametersFactory, propertiesAccessor)
        {
            // Rejecting null here means ImportAccessRights can dereference drive without checks.
            this.drive = drive ?? throw new ArgumentNullException(nameof(drive));
        }

        public override void ImportAccessRights()
        {
            // A drive counts as Landalia only when its machine is Landalia and is not a drive
            // kinematic, so drive kinematics always take the non-Landalia rights below.
            var isLandalia = drive.GetNode().GetMachine().IsLandalia()
                         && !drive.GetNode().GetMachine().IsDriveKinematic();
            // The parameter object is fetched once and reused for every later assignment,
            // including the control parameter sets passed to ImportControlParameters.
            var driveParameters = ParametersFactory.GetParameters<IDriveParametersKrc>(drive, EnvironmentContext);

            // Rights on the drive node itself are set before any of its parameters.
            ImportDriveAccessRights(isLandalia);

            foreach (var prefilter in driveParameters.Prefilters)
            {
                // GetAccessRights is given !isLandalia, so the reset-all grant depends on the
                // drive not being Landalia. Filters on Landalia drives get the more restricted
                // variant.
                SetAccessRights(prefilter.Id, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            }

            // Postfilters get exactly the same rights as the prefilters above.
            foreach (var postfilter in driveParameters.Postfilters)
            {
                SetAccessRights(postfilter.Id, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            }

            // The motor special case key gets rights only when IsBackToModel returns false;
            // otherwise it is left untouched.
            if (!IsBackToModel())
            {
                SetAccessRights(driveParameters.MotorSpecialCaseKey, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            }

            // The drive is last when its machine-scoped index equals the final position in the
            // machine's kinematic node list, e.g. with 6 kinematic nodes only the node at index 5
            // matches. With an empty list the comparison is against -1.
            var isLastDrive = drive.GetNode().GetIndex(IndexScope.Machine) == drive.GetNode().GetMachine().KinematicNodes.Count - 1;
            // Three outcomes: a Landalia last drive gets SmartHMI read with editor write, any
            // non-Landalia drive gets editor write, and every other Landalia drive denies all
            // tools except restorable access.
            var accessRight = isLandalia && isLastDrive
                                  ? AccessRight.SmartHmiReadAccessWovAndCatalogEditorWriteAccess
                                  : !isLandalia
                                      ? AccessRight.WovAndCatalogEditorWriteAccess
                                      : AccessRight.AllToolsDenyAllAccessExceptRestorable;
            // MotionDriverSimulation is the only parameter that uses the three-way result; every
            // other parameter uses the two-way GetAccessRights choice.
            SetAccessRights(driveParameters.MotionDriverSimulation, accessRight);
            // Each parameter from here through LimitSpeed gets the same reset-all-grant rights,
            // switched by !isLandalia.
            SetAccessRights(driveParameters.CurrentToUse, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.Type, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.MessageDisable, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.DelayActValue, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.DelayCmdValue, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.InversionPosition, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.InversionTorque, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.InversionVelocity, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.MasteringChannelName, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.MasteringType, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.MonitoringSpeedLag, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.LimitSpeed, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(driveParameters.CurrentToUse, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            // The brake timing and torque values use one fixed list whatever the drive type, so
            // they do not follow the Landalia restriction applied to the other parameters. The
            // same list instance is passed for all five brake values.
            var additionalBrakeAccessRights = new List<AccessRightEntry>
                                                  {
                                                      new AccessRightEntry(KnownTools.WorkVisual, AccessRights.AllIncludingRestorable, AccessRights.ResetAccess),
                                                      new AccessRightEntry(KnownTools.SmartHMI, AccessRights.AllIncludingRestorable, AccessRights.ResetAccess),
                                                      new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.AllIncludingRestorable, AccessRights.RestorableWriteAccess | AccessRights.RestorableReadAccess),
                                                  };
            SetAccessRights(driveParameters.AdditionalBrakeOpenTime, additionalBrakeAccessRights);
            SetAccessRights(driveParameters.AdditionalBrakeCloseTime, additionalBrakeAccessRights);
            SetAccessRights(driveParameters.AdditionalBrakeDelayTime, additionalBrakeAccessRights);
            SetAccessRights(driveParameters.AdditionalBrakeHoldingTorque, additionalBrakeAccessRights);
            SetAccessRights(driveParameters.AdditionalBrakeDisableShortCircuitStop, additionalBrakeAccessRights);

            // Control parameters, motor, servo and slave drives are handled after all drive
            // parameters, in this order.
            ImportControlParameters(driveParameters);
            SetMotorAccessRights(drive.Motor);
            SetServoAccessRights(drive.Servo);
            ImportSlaveDrives();
        }

        /// <summary>
        /// Each slave drive goes to whatever importer the factory returns for it, and that importer
        /// runs its own ImportAccessRights. The loop does nothing when there are no slave drives.
        /// </summary>
        private void ImportSlaveDrives()
        {
            foreach (var slaveDrive in drive.SlaveDrives)
            {
                var importer = ImporterFactory.GetImporter(slaveDrive);
                importer.ImportAccessRights();
            }
        }

        /// <summary>
        /// Walks every parameter set of every control parameter. Only the four gain and
        /// integration-time parameters receive all-tools write access. Sets of every other control
        /// parameter are given an empty list.
        /// </summary>
        private void ImportControlParameters(IDriveParametersKrc parameters)
        {
            foreach (var controlParameter in parameters.ControlParameters)
            {
                var containers = controlParameter.ParameterSets;

                foreach (var container in containers)
                {
                    // A fresh list is built for each container, so no container shares a list
                    // instance with another one.
                    var accessRights = new List<AccessRightEntry>();

                    // The match is an exact, case-sensitive string comparison, so a name that
                    // differs only in case falls through to the empty list.
                    if (controlParameter.Name.Equals("PosGain") || controlParameter.Name.Equals("PosIntTime")
                        || controlParameter.Name.Equals("VelGain") || controlParameter.Name.Equals("VelIntTime"))
                    {
                        accessRights = AccessRight.AllToolsWriteAccess;
                    }

                    SetAccessRights(container, accessRights);
                }
            }
        }

        /// <summary>
        /// Sets rights on the drive node for SmartHMI, WorkVisual and CatalogEditor. The flag comes
        /// from ImportAccessRights, so a drive kinematic always takes the else branch.
        /// </summary>
        private void ImportDriveAccessRights(bool isLandalia)
        {
            // On Landalia drives all three tools get read access only. The CatalogEditor also gets
            // no reset access.
            if (isLandalia)
            {
                RightsManager.SetAccessRightsForTool(drive, KnownTools.SmartHMI, AccessRights.ReadAccess, AccessRights.ResetAccess);
                RightsManager.SetAccessRightsForTool(drive, KnownTools.WorkVisual, AccessRights.ReadAccess, AccessRights.ResetAccess);
                RightsManager.SetAccessRightsForTool(drive, KnownTools.CatalogEditor, AccessRights.ReadAccess, AccessRights.None);
            }
            else
            {
                // The non-Landalia branch grants All to the three tools on the drive. Unlike the
                // Landalia branch, it also sets rights on drive.PropertiesRoot.
                RightsManager.SetAccessRightsForTool(drive, KnownTools.SmartHMI, AccessRights.All, AccessRights.ResetAccess | AccessRights.ReadAccess);
                RightsManager.SetAccessRightsForTool(drive, KnownTools.WorkVisual, AccessRights.All, AccessRights.ResetAccess | AccessRights.ReadAccess);
                RightsManager.SetAccessRightsForTool(drive, KnownTools.CatalogEditor, AccessRights.All, AccessRights.ReadAccess);
                // On the properties root, SmartHMI gets read access, while WorkVisual and
                // CatalogEditor get None with write and read in the second rights argument.
                RightsManager.SetAccessRightsForTool(drive.PropertiesRoot, KnownTools.SmartHMI, AccessRights.ReadAccess, AccessRights.None);
                RightsManager.SetAccessRightsForTool(drive.PropertiesRoot, KnownTools.WorkVisual, AccessRights.None, AccessRights.WriteAccess | AccessRights.ReadAccess);
                RightsManager.SetAccessRightsForTool(drive.PropertiesRoot, KnownTools.CatalogEditor, AccessRights.None, AccessRights.WriteAccess | AccessRights.ReadAccess);
            }
        }

        /// <summary>
        /// Grants All with None as the second argument to all three tools on the motor. The
        /// Landalia flag has no effect on the motor.
        /// </summary>
        private void SetMotorAccessRights(IMotor motor)
        {
            RightsManager.SetAccessRightsForTool(motor, KnownTools.SmartHMI, AccessRights.All, AccessRights.None);
            RightsManager.SetAccessRightsForTool(motor, KnownTools.WorkVisual, AccessRights.All, AccessRights.None);
            RightsManager.SetAccessRightsForTool(motor, KnownTools.CatalogEditor, AccessRights.All, AccessRights.None);
        }

        /// <summary>
        /// Uses the same three-tool grant as the motor. It also ignores whether the drive is
        /// Landalia.
        /// </summary>
        private void SetServoAccessRights(IServo servo)
        {
            RightsManager.SetAccessRightsForTool(servo, KnownTools.SmartHMI, AccessRights.All, AccessRights.None);
            RightsManager.SetAccessRightsForTool(servo, KnownTools.WorkVisual, AccessRights.All, AccessRights.None);
            RightsManager.SetAccessRightsForTool(servo, KnownTools.CatalogEditor, AccessRights.All, AccessRights.None);
        }
    }
}
