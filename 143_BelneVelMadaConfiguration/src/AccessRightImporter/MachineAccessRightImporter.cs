/*
 * Assigns per-tool access rights to a kinematic machine, its property root, two of its named node
 * groups and its KRC machine parameters, then hands each kinematic node to an importer from the
 * factory. ImportAccessRights is the single entry point. It stops early for conveyors, works out
 * once whether the machine counts as IsLandalia (drive kinematics excluded) and whether it is
 * external, and fetches the parameter set. It then passes these flags through a fixed sequence of
 * private import steps. Most parameters pass one AccessRight entry through GetAccessRights with
 * the negated flag, while a few get the same entry whatever the flags. Rights on the machine and
 * its property root are written inside OsTrans transactions that finish with EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.KinematicMachineServices;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Parameters;

namespace BelneVel.MadaConfiguration.AccessRightImporter
{
    /// <summary>
    /// Importer for a single IKinematicMachine; the rights manager, factories, environment context
    /// and properties accessor it uses reach the base class through the constructor.
    /// </summary>
    internal class MachineAccessRightImporter : AccessRightsImporterBase
    {
        [NotNull]
        private readonly IKinematicMachine kinematicMachine;

        /// <summary>
        /// Null when the machine offers no IMadaServicesFactory service; ImportAccessRights then
        /// skips the conveyor check and imports rights as for any other machine.
        /// </summary>
        private readonly IMadaServices madaServices;

        public MachineAccessRightImporter([NotNull] IKinematicMachine kinematicMachine, [NotNull] IEnvironmentContext environmentContext, [NotNull] IParametersFactory parametersFactory, [NotNull] IAccessRightImporterFactory importerFactory, [NotNull] IAccessRightsManager accessRightsManager, [NotNull] IPropertiesAccessor propertiesAccessor)
            : base(accessRightsManager, environmentContext, importerFactory, parametersFactory, propertiesAccessor)
        {
            // Only kinematicMachine is checked here; the other dependencies go to the base
            // constructor. The check must come before GetService, which would otherwise
            // dereference a null machine and fail with a less useful exception.
            this.kinematicMachine = kinematicMachine ?? throw new ArgumentNullException(nameof(kinematicMachine));
            var service = kinematicMachine.GetService<IMadaServicesFactory>();
            this.madaServices = service?.GetMadaServices(environmentContext);
        }

        public override void ImportAccessRights()
        {
            // A conveyor gets no rights from this importer at all, not even for its nodes, because
            // the return comes before the node loop; the test only runs when madaServices was
            // resolved.
            if (madaServices != null && madaServices.IsConveyor(kinematicMachine))
            {
                return;
            }

            // A drive kinematic is treated as not maker-supplied here, even when IsLandalia is
            // true. The group importers call IsLandalia directly and so do not apply this
            // exclusion.
            var isLandalia = kinematicMachine.IsLandalia() && !kinematicMachine.IsDriveKinematic();
            // Only the External kind counts as external; it decides the BrkDelEx rights and
            // whether the first geometric state gets rights.
            var isExternalKinematic = kinematicMachine.KinematikType == KinematicTypeEnum.External;

            // The one parameter object fetched here is passed to every import step below, so they
            // all write rights onto the same IKinematicMachineParametersKrc instance.
            var machineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(kinematicMachine, EnvironmentContext);

            // Machine and property-root rights are written before any parameter rights, each
            // inside its own transaction.
            this.SetAccessRightsForMachine(isLandalia);
            // The flag passed to GetAccessRights is the negation of isLandalia, so the
            // maker-supplied case and the other case get different rights from the same entry.
            this.SetAccessRights(machineParameters.LdpData, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));

            this.ImportPayloadInformation(machineParameters, isLandalia);

            this.ImportRampStopApprovedProperties(machineParameters);

            this.ImportMachineParameters(machineParameters, isLandalia, isExternalKinematic);

            this.ImportWarmupParameters(isLandalia, machineParameters);

            // ImportMachineParameters already sets BrkDelEx for an external kinematic, so for that
            // case this later step is the last one to set it; for other kinematics this step is
            // the only one.
            this.ImportBrakeParameters(machineParameters, isLandalia, isExternalKinematic);

            this.ImportKinematicBaseGroup(this.kinematicMachine);

            this.ImportKinematicHandGroup(this.kinematicMachine);

            // Node rights are set after every machine and group right; each node gets whatever
            // importer the factory returns for it, and a machine with no nodes simply ends here.
            foreach (var kinematicNode in this.kinematicMachine.KinematicNodes)
            {
                var accessRightsImporter = this.ImporterFactory.GetImporter(kinematicNode);
                accessRightsImporter.ImportAccessRights();
            }
        }

        /// <summary>
        /// Writes rights for the SmartHMI, WorkVisual and CatalogEditor tools on the given object,
        /// inside one transaction on that object. SmartHMI gets Read and ReadExtended whatever the
        /// flag. With isLandalia true, WorkVisual gets Read then ReadExtended and CatalogEditor
        /// gets Read then None. Otherwise both get None as the first rights argument and a wider
        /// second one: Read|Write|ReadExtended for WorkVisual, Read|Write for CatalogEditor. It is
        /// used for the machine's property root and for both node groups.
        /// </summary>
        private void SetAccessRightsForInheritanceOfThisMachine(IDomainObject domainObjectForRights, bool isLandalia)
        {
            using (var trans = new OsTrans(domainObjectForRights))
            {
                this.RightsManager.SetAccessRightsForTool(domainObjectForRights, KnownTools.SmartHMI, AccessRights.Read, AccessRights.ReadExtended);
                if (isLandalia)
                {
                    this.RightsManager.SetAccessRightsForTool(domainObjectForRights, KnownTools.WorkVisual, AccessRights.Read, AccessRights.ReadExtended);
                    this.RightsManager.SetAccessRightsForTool(domainObjectForRights, KnownTools.CatalogEditor, AccessRights.Read, AccessRights.None);
                }
                else
                {
                    this.RightsManager.SetAccessRightsForTool(domainObjectForRights, KnownTools.WorkVisual, AccessRights.None, AccessRights.Read | AccessRights.Write | AccessRights.ReadExtended);
                    this.RightsManager.SetAccessRightsForTool(domainObjectForRights, KnownTools.CatalogEditor, AccessRights.None, AccessRights.Read | AccessRights.Write);
                }

                // EndUpdate is reached only when every call above returns; an exception leaves the
                // using block without it.
                trans.EndUpdate();
            }
        }

        /// <summary>
        /// The machine object itself gets AccessRights.All as the first rights argument for all
        /// three tools, with the second argument set per tool. PropertiesRoot then gets a SmartHMI
        /// call, followed by the shared helper. The helper repeats that SmartHMI call with the same
        /// arguments and adds WorkVisual and CatalogEditor. The helper opens a second OsTrans on
        /// PropertiesRoot, nested inside the one on the machine.
        /// </summary>
        private void SetAccessRightsForMachine(bool isLandalia)
        {
            using (var trans = new OsTrans(kinematicMachine))
            {
                this.RightsManager.SetAccessRightsForTool(kinematicMachine, KnownTools.SmartHMI, AccessRights.All, AccessRights.Read | AccessRights.ReadExtended);
                this.RightsManager.SetAccessRightsForTool(kinematicMachine, KnownTools.WorkVisual, AccessRights.All, AccessRights.Read | AccessRights.ReadExtended);
                this.RightsManager.SetAccessRightsForTool(kinematicMachine, KnownTools.CatalogEditor, AccessRights.All, AccessRights.Read);

                this.RightsManager.SetAccessRightsForTool(kinematicMachine.PropertiesRoot, KnownTools.SmartHMI, AccessRights.Read, AccessRights.ReadExtended);

                this.SetAccessRightsForInheritanceOfThisMachine(kinematicMachine.PropertiesRoot, isLandalia);
                trans.EndUpdate();
            }
        }

        /// <summary>
        /// BrkMode gets the same entry in every case. The three delay parameters are set only when
        /// IsBackToModel is false. BrkDelEx then depends on whether the kinematic is external,
        /// while BrkDelPro and BrkDelCom depend on isLandalia.
        /// </summary>
        private void ImportBrakeParameters(IKinematicMachineParametersKrc machineParameters, bool isLandalia, bool isExternalKinematic)
        {
            this.SetAccessRights(machineParameters.BrkMode, AccessRight.SmartHmiAndWovRestorableCatalogEditorNoneAccess);

            if (!this.IsBackToModel())
            {
                if (isExternalKinematic)
                {
                    // Same entry that ImportMachineParameters gives BrkDelEx under the same two
                    // conditions, so the value written here matches the earlier one.
                    this.SetAccessRights(machineParameters.BrkDelEx, AccessRight.SmartHmiAndWovRestorableCatalogEditorWriteAccess);
                }
                else
                {
                    this.SetAccessRights(machineParameters.BrkDelEx, AccessRight.AllToolsDeleteAllGrantAccessExceptRestorable);
                }

                this.SetAccessRights(machineParameters.BrkDelPro, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
                this.SetAccessRights(machineParameters.BrkDelCom, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            }
        }

        private void ImportKinematicBaseGroup(IKinematicMachine machine)
        {
            // This uses IsLandalia alone, so a maker-supplied drive kinematic counts as
            // maker-supplied here, unlike in ImportAccessRights.
            var isLandalia = machine.IsLandalia();

            // Takes the first group whose Name ends with "Group 1": "Robot Group 1" matches, while
            // "Group 10" and "Group 2" do not. With no match, the method sets nothing.
            var baseGroup = machine.KinematicNodeGroups.FirstOrDefault(g => g.Name.EndsWith("Group 1"));
            if (baseGroup != null)
            {
                // Group rights come in two layers: the per-tool rights from the shared helper,
                // then SetAccessRightsForTools with the WovAndCatalogEditorReadAccess entry passed
                // through GetAccessRights.
                this.SetAccessRightsForInheritanceOfThisMachine(baseGroup, machine.IsLandalia());
                this.RightsManager.SetAccessRightsForTools(baseGroup, GetAccessRights(AccessRight.WovAndCatalogEditorReadAccess, !machine.IsLandalia()));

                var kinematicNodeGroupParametersKrc = this.ParametersFactory.GetParameters<IKinematicNodeGroupParametersKrc>(baseGroup, this.EnvironmentContext);
                // GroupType gets AllToolsDenyAllAccess whatever the flag; only MainAxisModel
                // follows isLandalia.
                this.SetAccessRights(kinematicNodeGroupParametersKrc.GroupType, AccessRight.AllToolsDenyAllAccess);
                this.SetAccessRights(kinematicNodeGroupParametersKrc.MainAxisModel, GetAccessRights(AccessRight.AllToolsWriteAccess, !isLandalia));
            }
        }

        /// <summary>
        /// Follows the same steps as ImportKinematicBaseGroup, but picks the first group whose Name
        /// ends with "Group 2" and sets WristAxisModel instead of MainAxisModel.
        /// </summary>
        private void ImportKinematicHandGroup(IKinematicMachine machine)
        {
            var isLandalia = machine.IsLandalia();

            var baseGroup = machine.KinematicNodeGroups.FirstOrDefault(g => g.Name.EndsWith("Group 2"));
            if (baseGroup != null)
            {
                this.SetAccessRightsForInheritanceOfThisMachine(baseGroup, machine.IsLandalia());
                this.RightsManager.SetAccessRightsForTools(baseGroup, GetAccessRights(AccessRight.WovAndCatalogEditorReadAccess, !machine.IsLandalia()));

                var kinematicNodeGroupParametersKrc = this.ParametersFactory.GetParameters<IKinematicNodeGroupParametersKrc>(baseGroup, this.EnvironmentContext);
                this.SetAccessRights(kinematicNodeGroupParametersKrc.GroupType, AccessRight.AllToolsDenyAllAccess);
                this.SetAccessRights(kinematicNodeGroupParametersKrc.WristAxisModel, GetAccessRights(AccessRight.AllToolsWriteAccess, !isLandalia));
            }
        }

        /// <summary>
        /// Most parameters here take SmartHmiWriteAccess or
        /// WovAndCatalogEditorResetAllGrantAccessExceptRestorable, passed through GetAccessRights
        /// with !isLandalia. SupplyVoltage, TrafoDisabled, RobCorContent and UseDynamicModel take a
        /// fixed entry instead. ControlParameter picks between two entries directly. BrkDelEx and
        /// the first geometric state are set only for external kinematics.
        /// </summary>
        private void ImportMachineParameters(IKinematicMachineParametersKrc machineParameters, bool isLandalia, bool isExternalKinematic)
        {
            this.SetAccessRights(machineParameters.TrafoName, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));

            this.SetAccessRights(machineParameters.SupplyVoltage, AccessRight.SmartHmiAndWovReadAccess);

            this.SetAccessRights(machineParameters.TrafoDisabled, AccessRight.WovAndCatalogEditorWriteAccess);

            // For an external kinematic outside back-to-model mode, BrkDelEx gets its rights here
            // and again later from ImportBrakeParameters, with the same entry both times.
            if (isExternalKinematic)
            {
                if (!this.IsBackToModel())
                {
                    this.SetAccessRights(machineParameters.BrkDelEx, AccessRight.SmartHmiAndWovRestorableCatalogEditorWriteAccess);
                }
            }

            this.SetAccessRights(machineParameters.MachineOrientation, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.SupplyVoltage, AccessRight.SmartHmiAndWovReadAccess);
            this.SetAccessRights(machineParameters.ActiveKarMask, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.SingulPos1, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.SingulPos2, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.SingulPos3, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.RedVelCpc, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.TechMax, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.VelCpT1, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.SpeedLimitTeachMode, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.RedJusUeb, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.RedAccDyn, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.IndividualMames, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.KinematicClass, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.RedAccCpc, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.AccMa, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.VelMa, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.JerkCp, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.JerkOri, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.RedT1, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.DefFltPtp, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.DefFltCp, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.DefOvJog, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.GeartorqMon, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.AccActMa, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.VelActMa, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.DisWrp1, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.DisWrp2, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.OriCheck, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.Tiroro, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.Tflwp, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.Tx3p3, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.InPosCar, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.InPosOri, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.LengthA, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.LengthB, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.Dh4, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.Dh5, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.Dh5, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.StTolTime, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.TcSym, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.AccCarTool, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.AccCarLimit, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.AccCarStop, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.TmConVel, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.AccOv, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.IllegalSpeed, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.MonitorIllegalSpeed, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.InStillMa, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.VelEncCo, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.TlComVal, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.EmstopTime, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.SrTimeN, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.SrMaxTool, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.RobCorContent, AccessRight.AllToolsDenyAllAccessExceptRestorable);

            // ControlParameter does not go through GetAccessRights. IsLandalia machines get
            // SmartHmiAndWovReadAccess, and all others get
            // AllToolsDeleteAllGrantAccessExceptRestorable.
            this.SetAccessRights(machineParameters.ControlParameter, isLandalia ? AccessRight.SmartHmiAndWovReadAccess : AccessRight.AllToolsDeleteAllGrantAccessExceptRestorable);

            this.SetAccessRights(machineParameters.MotionDrvContent, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.MotionDrvCommonContent, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.MdlCtlDataDrvIni, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.BrakeTestMaxSafetyFactor, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.A4Parallel, GetAccessRights(AccessRight.SmartHmiWriteAccess, !isLandalia));
            this.SetAccessRights(machineParameters.UseDynamicModel, AccessRight.WovAndCatalogEditorWriteAccess);

            this.SetAccessRights(machineParameters.BrakeTestMaxSafetyFactor, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));

            if (isExternalKinematic)
            {
                // Only the first geometric state gets rights. When GeometricStates is null the
                // null-conditional yields null, and FirstOrDefault yields null for an empty
                // sequence; in both cases SetAccessRights receives null.
                SetAccessRights(kinematicMachine.GeometricStates?.FirstOrDefault(), AccessRight.AllToolsWriteAccessSmartHmiAndWoVRestorable);
            }
        }

        /// <summary>
        /// These three parameters share one entry and follow isLandalia in the same way as most
        /// machine parameters.
        /// </summary>
        private void ImportPayloadInformation(IKinematicMachineParametersKrc machineParameters, bool isLandalia)
        {
            this.SetAccessRights(machineParameters.RequiredBallastResistorPack, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.RequiredIntermediateCircuitVoltage, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
            this.SetAccessRights(machineParameters.ClockingVoltage, GetAccessRights(AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable, !isLandalia));
        }

        /// <summary>
        /// Both rights come from fixed members of BrakeBeforeParameter, so neither isLandalia nor
        /// the machine kind affects them.
        /// </summary>
        private void ImportRampStopApprovedProperties(IKinematicMachineParametersKrc machineParameters)
        {
            this.SetAccessRights(machineParameters.RampStopApproved, BrakeBeforeParameter.ApprovedByLandaliaAccessRights);
            this.SetAccessRights(machineParameters.RampStopCustomerApproved, BrakeBeforeParameter.ApprovedByCustomerAccessRights);
        }

        private void ImportWarmupParameters(bool isLandalia, IKinematicMachineParametersKrc machineParameters)
        {
            // Gives four outcomes. A robot with isLandalia gets AllToolsWriteAccess, and a robot
            // without it gets SmartHmiWriteAccess. A non-robot without isLandalia gets
            // WovAndCatalogEditorResetAllGrantAccessExceptRestorable, and a non-robot with it gets
            // a new empty entry list. Unlike most steps, the chosen entry is used directly rather
            // than passed through GetAccessRights.
            var parameterAccessRights = this.kinematicMachine.IsRobot
                ? (isLandalia ? AccessRight.AllToolsWriteAccess : AccessRight.SmartHmiWriteAccess)
                : (!isLandalia ? AccessRight.WovAndCatalogEditorResetAllGrantAccessExceptRestorable : new List<AccessRightEntry>());
            // All six warmup and cooldown parameters receive the same entry collection chosen
            // above.
            this.SetAccessRights(machineParameters.WarmupTime, parameterAccessRights);
            this.SetAccessRights(machineParameters.WarmupRedVel, parameterAccessRights);
            this.SetAccessRights(machineParameters.CooldownTime, parameterAccessRights);
            this.SetAccessRights(machineParameters.WarmupSlewRate, parameterAccessRights);
            this.SetAccessRights(machineParameters.WarmupCurrLimit, parameterAccessRights);
            this.SetAccessRights(machineParameters.WarmupMinFac, parameterAccessRights);
        }
    }
}
