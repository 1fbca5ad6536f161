/*
 * Sets per-tool access rights on one kinematic node of a machine, on its parameter objects and on
 * a few related objects. ImportAccessRights first reads flags from the node's machine: vendor
 * machine, external kinematic, vendor external kinematic and robot type. It fetches the KRC
 * parameter set from the parameters factory and walks the parameters in a fixed order. For each
 * one it calls the base class's SetAccessRights with a rights set chosen from those flags. Private
 * helpers handle groups with extra conditions, such as brake tests, mastering, software bounds,
 * home positions and external-kinematic geometry, and the node's master drive is passed last to
 * its own importer from the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    /// <summary>
    /// Importer for one IKinematicNode; the shared rights manager, factories, properties accessor
    /// and environment reach AccessRightsImporterBase through the constructor.
    /// </summary>
    class KinematicNodeAccessRightImporter : AccessRightsImporterBase
    {
        /// <summary>
        /// The node whose rights are written; every method reads the machine, parameters or child
        /// collections from here.
        /// </summary>
        private readonly IKinematicNode kinematicNode;

        public KinematicNodeAccessRightImporter([NotNull] IKinematicNode kinematicNode,
            [NotNull] IEnvironmentContext environmentContext,
            [NotNull] IParametersFactory parametersFactory,
            [NotNull] IAccessRightImporterFactory importerFactory,
            [NotNull] IAccessRightsManager accessRightsManager,
            [NotNull] IPropertiesAccessor propertiesAccessor)
            : base(accessRightsManager, environmentContext, importerFactory, parametersFactory, propertiesAccessor)
        {
            // Only the node is null-checked here; the other dependencies go straight to the base
            // constructor.
            this.kinematicNode = kinematicNode ?? throw new ArgumentNullException(nameof(kinematicNode));
        }

        /// <summary>
        /// Computes the flags once, then sets rights group by group: node-level rights first,
        /// parameter rights next, drive rights last.
        /// </summary>
        public override void ImportAccessRights()
        {
            // A drive kinematic never counts as a vendor machine here, but
            // IsLandaliaExternalKinematic below has no drive check, so an external drive kinematic
            // of the vendor gets the vendor-external rights while isLandalia is false.
            bool isLandalia = IsLandaliaMachine();
            // True for any node whose machine type is External, whether the machine is the
            // vendor's or not.
            bool isExternalKinematic = IsExternalKinematic(kinematicNode);
            bool isLandaliaExternalKinematic = IsLandaliaExternalKinematic(kinematicNode);
            // Read only when choosing the MoveAsynchronously rights further down.
            bool isFromKinematicTypeRobot =  kinematicNode.KinematicMachine.KinematikType == KinematicTypeEnum.Robot;
            // Every parameter property used below comes from this one object, built for this node
            // in the current environment.
            var parameters = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(kinematicNode, EnvironmentContext);
            
            SetAccessRightsForKinematicNode(isLandalia);

            // These seven parameters get fixed sets that no flag changes.
            SetAccessRights(parameters.DecouplingPossible, AccessRight.AllToolsDeleteAllGrantAccessExceptRestorable);
            SetAccessRights(parameters.PositionTrackerRequired,AccessRight.AllToolsDenyAllAccessExceptRestorable);
            SetAccessRights(parameters.ForwardMastering, AccessRight.AllToolsDenyAllAccessExceptRestorable);
            SetAccessRights(parameters.DriveSide, AccessRight.AllToolsDenyAllAccessExceptRestorable);
            SetAccessRights(parameters.SensorSimulation, AccessRight.AllToolsDenyAllAccessExceptRestorable);
            SetAccessRights(parameters.EncoderData, AccessRight.AllToolsDenyAllAccessExceptRestorable);
            SetAccessRights(parameters.RampStopGroup, AccessRight.AllToolsDenyAllAccessExceptRestorable);

            // Brake-test rights also depend on the environment, so they live in their own method.
            ImportBrakeTestAccessRights(parameters, isLandalia);

            var kinematicNodeCount = kinematicNode.KinematicMachine.KinematicNodes.Count;
            // IndexOf gives -1 when the node is not in its machine's list, so such a node is never
            // counted as the last one.
            var currentKinematicNodeIndex = kinematicNode.KinematicMachine.KinematicNodes.IndexOf(kinematicNode);

            // Interpolator is keyed on the vendor flag itself, while most choices below pass the
            // negated flag.
            SetAccessRights(parameters.Interpolator, GetAccessRights(AccessRight.WovWriteAccess, isLandalia));
            // The last argument is true only for the last node of a vendor machine; with six nodes
            // only index 5 (count 6 minus 1) passes. GetAccessRights gets
            // SmartHmiAndWovWriteAccess, the nested SmartHmiWriteAccess choice for non-vendor
            // machines, and this flag.
            SetAccessRights(parameters.AxisType, 
                GetAccessRights(
                AccessRight.SmartHmiAndWovWriteAccess, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia), isLandalia && currentKinematicNodeIndex == kinematicNodeCount - 1));
            // From here the negated vendor flag ties each set to non-vendor machines.
            SetAccessRights(parameters.AdjustmentVelocity,GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            SetAccessRights(parameters.MaximumAdjustmentDistance,GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            SetAccessRights(parameters.StandstillVelocityTolerance, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));

            SetAccessRights(parameters.PositioningTime, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(parameters.VelocityCpInT1, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(parameters.VelMotMon, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(parameters.RotationSpeedLimit, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));

            // Jerk, step distance and axis jerk get the same sets on every machine.
            SetAccessRights(parameters.JerkMa, AccessRight.AllToolsWriteAccess);
            SetAccessRights(parameters.StepDistance, AccessRight.WovAndCatalogEditorWriteAccess);
            SetAccessRights(parameters.AxisJerk, AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable);

            // Three cases: non-vendor gives SmartHmiWriteAccess, vendor external gives
            // SmartHmiReadAccessWovAndCatalogEditorWriteAccess, and vendor non-external gets an
            // empty list of entries.
            var motorAxisGearRationRestrictions = !isLandalia ? AccessRight.SmartHmiWriteAccess : isLandaliaExternalKinematic ? AccessRight.SmartHmiReadAccessWovAndCatalogEditorWriteAccess : new List<AccessRightEntry>();
            SetAccessRights(parameters.MotorAxisGearRatio, motorAxisGearRationRestrictions);

            // The same three-way choice, except that vendor external kinematics get
            // AllToolsWriteAccess. The variable is reused for the seven parameters below and as
            // the starting value for MoveAsynchronously.
            motorAxisGearRationRestrictions = !isLandalia ? AccessRight.SmartHmiWriteAccess : isLandaliaExternalKinematic ? AccessRight.AllToolsWriteAccess : new List<AccessRightEntry>();
            SetAccessRights(parameters.RedAccAxc, motorAxisGearRationRestrictions);
            SetAccessRights(parameters.RedAccEmx, motorAxisGearRationRestrictions);
            SetAccessRights(parameters.ReducedAccelerationOverride, motorAxisGearRationRestrictions);
            SetAccessRights(parameters.RedVelAxc, motorAxisGearRationRestrictions);
            SetAccessRights(parameters.ApoDistancePtp, motorAxisGearRationRestrictions);
            SetAccessRights(parameters.PositioningWindow, motorAxisGearRationRestrictions);
            SetAccessRights(parameters.NominalVelocity, motorAxisGearRationRestrictions);

            // Mames looks at the external flag for any machine, not only for vendor external
            // kinematics.
            ImportMames(isLandalia, isExternalKinematic, parameters);
            ImportSoftwareBounds(isLandalia, parameters);

            SetAccessRights(parameters.AxisDirection, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            SetAccessRights(parameters.MasteringDirection, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));

            SetAccessRights(parameters.InterpolatorSimulation, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            SetAccessRights(parameters.JoggingPossible, GetAccessRights(AccessRight.CatalogEditorWriteAccess, !isLandalia));
            // Denied to all tools except restorable, whatever the flags, as are SpinParameters
            // below.
            SetAccessRights(parameters.EmergencyStopGearTorque, AccessRight.AllToolsDenyAllAccessExceptRestorable);

            // Starting from the shared set gives these cases: non-vendor gives
            // SmartHmiWriteAccess, vendor external gives AllToolsWriteAccess and vendor
            // non-external keeps the empty list. The first if sets SmartHmiWriteAccess again for
            // non-vendor, non-robot machines.
            var moveAsynchronouslyRestrictions = motorAxisGearRationRestrictions;
            if (isLandalia == false && isFromKinematicTypeRobot == false)
            {
                moveAsynchronouslyRestrictions = AccessRight.SmartHmiWriteAccess;
            }
            // Checked after the robot test, so it wins. It also covers an external drive kinematic
            // of the vendor, where the shared set was SmartHmiWriteAccess.
            if(isLandaliaExternalKinematic)
            {
                moveAsynchronouslyRestrictions = AccessRight.AllToolsWriteAccess;
            }
            SetAccessRights(parameters.MoveAsynchronously, moveAsynchronouslyRestrictions);
            // Vendor machines get CatalogEditorWriteAccess; all others get
            // WoVResetAllGrantAccessExceptRestorable.
            SetAccessRights(parameters.AsyncT1Fast, isLandalia ? AccessRight.CatalogEditorWriteAccess : AccessRight.WoVResetAllGrantAccessExceptRestorable);

            ImportHomePositions(parameters);
            SetAccessRights(parameters.SpinParameters, AccessRight.AllToolsDenyAllAccessExceptRestorable);
            // Geometry rights are set only for external kinematics, and the drive is handled after
            // everything else.
            ImportExternalKinematicProperties(isExternalKinematic);
            ImportDrive();
        }

        /// <summary>
        /// A vendor machine that is not a drive kinematic; IsLandalia below checks only the vendor
        /// part.
        /// </summary>
        private bool IsLandaliaMachine()
        {
            return kinematicNode.KinematicMachine.IsLandalia() && !kinematicNode.KinematicMachine.IsDriveKinematic();
        }

        /// <summary>
        /// Axis velocity and travel angle are always set, keyed on the vendor flag.
        /// </summary>
        private void ImportBrakeTestAccessRights(IKinematicNodeParametersKrc parameters, bool isLandalia)
        {
            SetAccessRights(parameters.BrakeTestAxisVel, GetAccessRights(AccessRight.WovWriteAccess, isLandalia));
            SetAccessRights(parameters.BrakeTestTravAngle, GetAccessRights(AccessRight.WovWriteAccess, isLandalia));
            // In the KrcBackToModel environment BrakeTestActivated gets no rights from this
            // importer.
            if (EnvironmentContext.EnvironmentInfo != EnvironmentInfo.KrcBackToModel)
            {
                SetAccessRights(parameters.BrakeTestActivated, GetAccessRights(AccessRight.WovWriteAccess, isLandalia));
            }
        }

        private void ImportDrive()
        {
            // A node without a master drive skips drive import.
            if (kinematicNode.MasterDrive != null)
            {
                // The factory picks the importer for the drive object, whose ImportAccessRights
                // applies its own rules.
                ImporterFactory.GetImporter(kinematicNode.MasterDrive).ImportAccessRights();
            }
        }

        private void ImportExternalKinematicProperties(bool isExternalKinematic)
        {
            if (isExternalKinematic)
            {
                // WorkVisual gets Denied with write, read and restore as its second argument;
                // CatalogEditor gets Denied for both.
                var accessRights = new List<AccessRightEntry>
                {
                    new AccessRightEntry(KnownTools.WorkVisual, AccessRights.Denied,
                        AccessRights.WriteAccess | AccessRights.ReadAccess | AccessRights.RestoreAccess),
                    new AccessRightEntry(KnownTools.CatalogEditor, AccessRights.Denied, AccessRights.Denied)
                };

                // Only the first state, frame and TCP get rights; a null or empty collection
                // yields null, which is passed to SetAccessRights as is.
                SetAccessRights(kinematicNode.GeometricStates?.FirstOrDefault(), accessRights);
                SetAccessRights(kinematicNode.GeometricFrames?.FirstOrDefault(), accessRights);
                SetAccessRights(kinematicNode.ToolsTcp?.FirstOrDefault(), accessRights);
            }
        }

        private void ImportMames(bool isLandalia, bool isExternalKinematic, IKinematicNodeParametersKrc parameters)
        {
            // True for non-vendor machines and for every external kinematic. For example, vendor
            // plus external gives true, while vendor plus internal gives false and so
            // SmartHmiAndWovRestorableCatalogEditorWriteAccess.
            var read = !isLandalia || isExternalKinematic;
            var accessRights = read ? AccessRight.AllToolsWriteAccessSmartHmiAndWoVRestorable : AccessRight.SmartHmiAndWovRestorableCatalogEditorWriteAccess;
            SetAccessRights(parameters.Mames, accessRights);
        }

        private void ImportSoftwareBounds(bool isLandalia, IKinematicNodeParametersKrc parameters)
        {
            // Lower and upper bound always share one set.
            var accessRights = isLandalia ? AccessRight.AllToolsWriteAccess : AccessRight.SmartHmiWriteAccess;
            SetAccessRights(parameters.SoftwareBoundLower, accessRights);
            SetAccessRights(parameters.SoftwareBoundUpper, accessRights);
        }

        private bool IsExternalKinematic([NotNull] IKinematicNode node)
        {
            // Compares only the machine's KinematikType; drive or vendor status plays no part.
            return node.KinematicMachine.KinematikType == KinematicTypeEnum.External;
        }

        private bool IsLandalia([NotNull] IKinematicNode node)
        {
            return node.KinematicMachine.IsLandalia();
        }

        private bool IsLandaliaExternalKinematic([NotNull] IKinematicNode node)
        {
            return IsExternalKinematic(node) && IsLandalia(node);
        }

        /// <summary>
        /// Both branches give the node itself the same rights for SmartHMI, WorkVisual and
        /// CatalogEditor, and SmartHMI gets the same on PropertiesRoot. They differ only for
        /// WorkVisual and CatalogEditor on PropertiesRoot.
        /// </summary>
        private void SetAccessRightsForKinematicNode(bool isLandalia)
        {
            if (isLandalia)
            {
                RightsManager.SetAccessRightsForTool(
                    kinematicNode,
                    KnownTools.SmartHMI,
                    AccessRights.FullAccess,
                    AccessRights.WriteAccess | AccessRights.RestoreAccess);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode,
                    KnownTools.WorkVisual,
                    AccessRights.FullAccess,
                    AccessRights.WriteAccess | AccessRights.RestoreAccess);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode,
                    KnownTools.CatalogEditor,
                    AccessRights.FullAccess,
                    AccessRights.WriteAccess);
                // On vendor machines all three tools get WriteAccess first and Denied second on
                // the properties root.
                RightsManager.SetAccessRightsForTool(
                    kinematicNode.PropertiesRoot,
                    KnownTools.SmartHMI,
                    AccessRights.WriteAccess,
                    AccessRights.Denied);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode.PropertiesRoot,
                    KnownTools.WorkVisual,
                    AccessRights.WriteAccess,
                    AccessRights.Denied);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode.PropertiesRoot,
                    KnownTools.CatalogEditor,
                    AccessRights.WriteAccess,
                    AccessRights.Denied);
            }
            else
            {
                RightsManager.SetAccessRightsForTool(
                    kinematicNode,
                    KnownTools.SmartHMI,
                    AccessRights.FullAccess,
                    AccessRights.WriteAccess | AccessRights.RestoreAccess);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode,
                    KnownTools.WorkVisual,
                    AccessRights.FullAccess,
                    AccessRights.WriteAccess | AccessRights.RestoreAccess);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode,
                    KnownTools.CatalogEditor,
                    AccessRights.FullAccess,
                    AccessRights.WriteAccess);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode.PropertiesRoot,
                    KnownTools.SmartHMI,
                    AccessRights.WriteAccess,
                    AccessRights.Denied);
                // Unlike the vendor branch, WorkVisual and CatalogEditor get Denied first and
                // WriteAccess with ReadAccess second on the properties root.
                RightsManager.SetAccessRightsForTool(
                    kinematicNode.PropertiesRoot,
                    KnownTools.WorkVisual,
                    AccessRights.Denied,
                    AccessRights.WriteAccess | AccessRights.ReadAccess);
                RightsManager.SetAccessRightsForTool(
                    kinematicNode.PropertiesRoot,
                    KnownTools.CatalogEditor,
                    AccessRights.Denied,
                    AccessRights.WriteAccess | AccessRights.ReadAccess);
            }
        }

        /// <summary>
        /// The list node and each position and tolerance get WovAndCatalogEditorWriteAccess; an
        /// empty list sets rights only on the list node.
        /// </summary>
        private void ImportHomePositions(IKinematicNodeParametersKrc parameters)
        {
            SetAccessRights(parameters.HomePositions.GetListNode(), AccessRight.WovAndCatalogEditorWriteAccess);
            foreach (var position in parameters.HomePositions)
            {
                SetAccessRights(position.Position, AccessRight.WovAndCatalogEditorWriteAccess);
                SetAccessRights(position.Tolerance, AccessRight.WovAndCatalogEditorWriteAccess);
            }
        }
    }
}
