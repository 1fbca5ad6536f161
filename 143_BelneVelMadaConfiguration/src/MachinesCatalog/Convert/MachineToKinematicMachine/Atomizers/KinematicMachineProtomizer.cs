/*
 * Builds a kinematic machine domain object and its KRC parameters from a catalog machine
 * description (a MachineInformation plus one MachineVariant). ImportMada first collects the
 * kinematic type, montage variants and vendor into a fresh node context. It then takes one of two
 * paths: non-robot types go to CreateExternalKinematic, which builds the structure from one or
 * more transformations and fills linear unit data, while robot types go to CreateRobotOrKmc, which
 * imports machine data files, creates one node per catalog axis, groups them and attaches flange
 * base and TCP. Both paths run a KinematicNodeProtomizer per node with a shared context, then
 * import axis couplings and supply information. The Machine property is read and filled on every
 * path, so it must hold the target machine before ImportMada runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.KinematicMachineServices;
using BelneVel.MadaConfiguration.Atomizers;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Interfaces.LinearUnit;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters.LinearUnit;
using Landalia.MachineConfig.Catalogs;
using Landalia.MachineConfig.Files.AxisData;
using Landalia.MachineConfig.Model;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices;
using Syritia.ObjectStore;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers;
using Google.Protobuf;
using System.Text;
using AxisCoupling = Landalia.MachineConfig.Model.AxisCoupling;
using Frame = BelneVel.Atoms.Kinematic.Frame;

namespace BelneVel.MadaConfiguration.MachinesCatalog.Convert.MachineToKinematicMachine.Atomizers
{

    /// <inheritdoc />
    internal class KinematicMachineProtomizer : MadaAtomizer
    {
        #region Associations

        /// <summary>
        /// Built in the constructor from the parameters factory, the environment context and a
        /// TransactionService over the object store; only the multi-transformation path uses it, to
        /// get a node service per end node.
        /// </summary>
        public IMadaServices MadaServices;

        /// <summary>
        /// Read only once, in ImportMada, where its Type decides between the robot and the external
        /// kinematic path.
        /// </summary>
        private readonly MachineInformation protoMachine;

        /// <summary>
        /// Source of nearly every value written by this class: transformations, axes, robot
        /// properties, external kinematic properties and supply requirements.
        /// </summary>
        private readonly MachineVariant protoMachineVariant;

        /// <summary>
        /// Resolves catalog file ids, either to text through GetCatalogFileContent or to streams
        /// through Open; every stream opened here is released by the caller method.
        /// </summary>
        private readonly IFilesCatalog filesCatalog;

        /// <summary>
        /// Not readonly and not set by the constructor: ImportMada creates it, so every method that
        /// adds structures, bases or TCPs depends on ImportMada having run first.
        /// </summary>
        private IKinematicStructureCreator kinematicStructureCreator;

        #endregion Associations

        /// <summary>
        /// Passes the base class a new ProtoEnvironmentContext and null for its second and third
        /// arguments. The TransactionService behind MadaServices and the ObjectStoreConnector both
        /// wrap the same objectStore, so the structure creator and the node services write to one
        /// store.
        /// </summary>
        public KinematicMachineProtomizer(
            IParametersFactory parametersFactory,
            [NotNull] MachineInformation protoMachine,
            [NotNull] MachineVariant protoMachineVariant,
            IFilesCatalog filesCatalog,
            AtomsServices.AccessRights.IAccessRightsManager accessRightsManager,
            IObjectStore objectStore)
            : base(
                new ProtoEnvironmentContext(),
                null,
                null,
                parametersFactory)
        {
            this.protoMachine = protoMachine;
            this.protoMachineVariant = protoMachineVariant;
            this.filesCatalog = filesCatalog;

            this.AccessRightsManager = accessRightsManager;
            // EnvironmentContext here is the base class property, so this line depends on the base
            // constructor having already run.
            this.MadaServices = new MadaServices(parametersFactory, EnvironmentContext, new AtomsServices.TransactionService(objectStore));
            this.ObjectStoreConnector = new ObjectStoreConnector(objectStore);
        }

        /// <summary>
        /// The atomized kinematic machine
        /// </summary>
        public IKinematicMachine Machine { get; set; }

        /// <summary>
        /// Only two keys of contextInfo are consulted, MachineMontageVariants and MachineVendor;
        /// everything passed on to node protomizers comes from the new nodeContext built here, not
        /// from contextInfo itself.
        /// </summary>
        public override void ImportMada(ContextInfo contextInfo)
        {
            var nodeContext = new ContextInfo();

            // Created on every ImportMada call, so a repeated import gets a fresh creator that
            // uses the current MadaServices, connector and access rights manager.
            this.kinematicStructureCreator = new KinematicStructureCreator(
                this.MadaServices,
                ObjectStoreConnector,
                this.AccessRightsManager
            );

            // Defaults before the real values: IsRobot is overwritten two lines later from the
            // kinematic type, and IsLandalia stays false unless a vendor check below sets it.
            IsRobot = true;
            IsLandalia = false;

            var kinematicType = protoMachine.Type.ToAtomsKinematicType();
            nodeContext.Add("KinematicType", kinematicType);
            // Only KinematicTypeEnum.Robot counts as a robot; every other mapped type takes the
            // external kinematic path at the end of this method.
            IsRobot = kinematicType == KinematicTypeEnum.Robot;

            // Passed on only when the caller supplied it; CreateRobotOrKmc checks for the same key
            // before writing MachineMontageVariants.
            if (contextInfo.Contains("MachineMontageVariants"))
            {
                nodeContext.Add("MachineMontageVariants", contextInfo.Get<MachineMontageVariantsInfo>("MachineMontageVariants"));
            }

            // Vendor resolution order: the caller's MachineVendor wins, then Machine.Vendor, then
            // a generated "Customer " name. The caller's value is upper-cased with the invariant
            // culture before the substring test, so "Landalia GmbH" and "LANDALIA" both set
            // IsLandalia.
            if (contextInfo.Contains("MachineVendor"))
            {
                nodeContext.Add("MachineVendor", contextInfo.Get<string>("MachineVendor"));
                IsLandalia = contextInfo.Get<string>("MachineVendor").ToUpperInvariant().Contains("LANDALIA");
            }
            else if (string.IsNullOrEmpty(Machine.Vendor))
            {
                // The string concatenation uses Machine.ToString() for the name; IsLandalia stays
                // false on this branch.
                nodeContext.Add("MachineVendor", "Customer " + Machine);
            }
            else
            {
                nodeContext.Add("MachineVendor", Machine.Vendor);
                // Unlike the caller-supplied case, this test is not upper-cased first, so it only
                // matches when Machine.Vendor contains LandaliaVendorString in the same letter
                // case.
                IsLandalia = Machine.Vendor.Contains(LandaliaVendorString);
            }

            var kinematicMachineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(Machine, EnvironmentContext);
            // Written before the branch, so both robot and external kinematic machines carry the
            // variant's Experimental flag.
            kinematicMachineParameters.IsExperimental.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.Experimental);

            // !! external kinematic 
            if (!IsRobot)
            {
                // Everything that is not a robot is built here; the return keeps the
                // robot-specific imports below from running.
                CreateExternalKinematic(nodeContext);
                return;
            }

            CreateRobotOrKmc(nodeContext);
        }

        /// <summary>
        /// Copies linear unit metadata onto the proposal parameters and then adds one Variation
        /// node per catalog variation. Each argument is checked for null and an
        /// ArgumentNullException names the missing one.
        /// </summary>
        [PublicAPI]
        internal static void SetLinearUnitMetadataForExternalKinematic(
            [NotNull] ILinearUnitConfigurationProposal externalKinematicParameters,
            [NotNull] LinearUnitMetadata protoLinearUnitMetadata,
            [NotNull] IEnvironmentContext context)
        {
            if (externalKinematicParameters == null)
            {
                throw new ArgumentNullException(nameof(externalKinematicParameters));
            }
            if (protoLinearUnitMetadata == null)
            {
                throw new ArgumentNullException(nameof(protoLinearUnitMetadata));
            }
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            // The catalog weights are nullable and are cast to float only when present, because
            // the parameter stores a float; an absent weight leaves the parameter untouched.
            if (protoLinearUnitMetadata.CarriageWeight.HasValue)
            {
                externalKinematicParameters.CarriageWeight.SetValueIfHasValue(context, (float)protoLinearUnitMetadata.CarriageWeight.Value);
            }

            externalKinematicParameters.SupportsCarriageRotation.SetValueIfHasValue(context, protoLinearUnitMetadata.SupportsCarriageRotation);

            if (protoLinearUnitMetadata.TenderCarriageWeight.HasValue)
            {
                externalKinematicParameters.TenderCarriageWeight.SetValueIfHasValue(context, (float)protoLinearUnitMetadata.TenderCarriageWeight.Value);
            }

            // The Variations list itself is not null-checked here; it is read by count and index
            // in SetLinearUnitVariations.
            SetLinearUnitVariations(
                externalKinematicParameters,
                protoLinearUnitMetadata.Variations,
                context
            );
        }

        /// <summary>
        /// Adds one node per catalog variation with a 1-based name: the variation at index 0
        /// becomes "Variation 1", index 2 becomes "Variation 3". Name and Series are copied, then
        /// its pedestals are written under the new node.
        /// </summary>
        private static void SetLinearUnitVariations(
            [NotNull] ILinearUnitConfigurationProposal externalKinematicParameters,
            [NotNull] IList<LinearUnitVariation> variations,
            [NotNull] IEnvironmentContext context)
        {
            for (var variationIndex = 0; variationIndex < variations.Count; variationIndex++)
            {
                var variation = variations[variationIndex];

                IVariation variationNode = externalKinematicParameters.Variations.AddNew(
                    string.Format("Variation {0}", variationIndex + 1));

                variationNode.Name.SetValueIfHasValue(context, variation.Name);

                variationNode.Series.SetValueIfHasValue(context, variation.Series);

                SetPedestals(
                    context,
                    variation.Pedestals,
                    variationNode);
            }
        }

        /// <summary>
        /// Adds one node per pedestal, again 1-based ("Pedestal 1", "Pedestal 2", ...), with
        /// optional float weight, height and a keyed map of positions.
        /// </summary>
        private static void SetPedestals(
            [NotNull] IEnvironmentContext context,
            [NotNull] IList<LinearUnitPedestal> pedestals,
            [NotNull] IVariation variationNode)
        {
            for (var pedestalIndex = 0; pedestalIndex < pedestals.Count; pedestalIndex++)
            {
                var pedestal = pedestals[pedestalIndex];

                IPedestal pedestalNode = variationNode.Pedestals.AddNew(
                    string.Format("Pedestal {0}", pedestalIndex + 1));

                if (pedestal.Weight.HasValue)
                {
                    pedestalNode.Weight.SetValueIfHasValue(context, (float)pedestal.Weight.Value);
                }

                pedestalNode.Height.SetValueIfHasValue(context, pedestal.Height);

                foreach (double positionValue in pedestal.Positions)
                {
                    // The invariant culture keeps the key independent of the machine locale: 1.5
                    // always becomes "1.5", never "1,5". Two equal positions give the same key and
                    // land on the same entry.
                    var positionKey = positionValue.ToString(CultureInfo.InvariantCulture);

                    IProperty<double> positionParameter = pedestalNode.Positions[positionKey];
                    if (positionParameter == null)
                    {
                        // A missing entry is created and seeded with -1, then receives the real
                        // value through the context-aware setter on the next line.
                        positionParameter = pedestalNode.Positions.AddNew(positionKey);
                        positionParameter.Value = -1;
                    }

                    positionParameter.SetValueIfHasValue(context, positionValue);
                }
            }
        }

        /// <summary>
        /// Writes the fixed linear unit configuration: the robot load, the pedestal, and the tender
        /// carriages. Each struct is written only when all the values it needs are present.
        /// </summary>
        [PublicAPI]
        private static void SetLinearUnitConfigurationForExternalKinematic(
            [NotNull] IExternalKinematicMachineParameters parameters,
            [NotNull] LinearUnitConfiguration linearUnitConfiguration,
            [NotNull] IEnvironmentContext context)
        {

            // The RobotStruct carries only LoadWeight, converted to float; without a catalog load
            // weight Robot is not written at all.
            if (linearUnitConfiguration.RobotLoadWeight.HasValue)
            {
                parameters.Robot.SetValue(
                    context,
                    new RobotStruct
                    {
                        LoadWeight = (float)linearUnitConfiguration.RobotLoadWeight.Value
                    }
                );
            }

            // Height and weight must both be present; with only one of them the pedestal is
            // skipped entirely. Series is copied as it is, whatever its value.
            if (linearUnitConfiguration.PedestalHeight.HasValue
                && linearUnitConfiguration.PedestalWeight.HasValue)
            {
                parameters.Pedestal.SetValue(
                    context,
                    new PedestalStruct
                    {
                        Height = linearUnitConfiguration.PedestalHeight.Value,
                        Weight = (float)linearUnitConfiguration.PedestalWeight.Value,
                        Series = linearUnitConfiguration.Series
                    }
                );
            }

            // Counts only tenders that were written, so keys stay gap-free: for tenders [complete,
            // missing Weight, complete] the keys are "0" and "1", and the incomplete one gets no
            // entry.
            var tendernumber = 0;
            foreach (LinearUnitTender tender in linearUnitConfiguration.Tenders)
            {
                if (tender.LoadWeight.HasValue && tender.Weight.HasValue)
                {
                    // An existing carriage with the same key is reused and overwritten; otherwise
                    // a new one is added.
                    ITenderCarriage tenderCarriage = parameters.Tenders.Tenders[tendernumber.ToString()];
                    if (tenderCarriage == null)
                    {
                        tenderCarriage = parameters.Tenders.Tenders.AddNew(tendernumber.ToString());
                    }

                    // These two assignments go straight to Value and not through the environment
                    // context, unlike the pedestal and robot writes above.
                    tenderCarriage.Weight.Value = (float)tender.Weight.Value;
                    tenderCarriage.LoadWeight.Value = (float)tender.LoadWeight.Value;
                    tendernumber++;
                }
            }
        }

        /// <summary>
        /// Marks the machine's first geometric state as "RobRoot", adds a "Flange Base" frame to
        /// the last kinematic node and hangs a zero-offset "Flange Tcp" under it. The machine needs
        /// at least one kinematic node, and that node needs at least one geometric state.
        /// </summary>
        private static void AddBasesAndTcpToRobot([NotNull] IKinematicMachine machine)
        {
            machine.GeometricStates[0].CompatibleTypes.AddNew().Identifier = "RobRoot";

            // With six nodes lastIndex is 5, so both the flange base and the TCP go on the sixth
            // node.
            var lastIndex = machine.KinematicNodes.Count() - 1;

            // The offset is given as Frame(0, 0, 0, 0, 180, 0) and is fixed for every robot built
            // here.
            IFrameReference toolBase = AddGeometricBaseFrame(
                machine.KinematicNodes[lastIndex],
                "Flange Base",
                new Frame(0, 0, 0, 0, 180, 0),
                "Flange Base Reference");

            if (toolBase != null)
            {
                toolBase.CompatibleTypes.AddNew().Identifier = "Tool";
            }

            IKinematicNode lastNode = machine.KinematicNodes[lastIndex];
            IGeometricState lastStateOfLastNode = lastNode.GeometricStates[0];

            var flangeTcp = lastNode.ToolsTcp.AddNew();
            flangeTcp.DisplayName = "Flange Tcp";
            flangeTcp.Offset = Frame.Zero;

            // The reference lives in the last node's first geometric state and links the TCP to
            // the flange base reference, so the TCP is expressed relative to that base.
            ITcpReference tcpReference = lastStateOfLastNode.TcpReferences.AddNew();
            tcpReference.DisplayName = "Flange Tcp";
            tcpReference.Tcp = flangeTcp;
            tcpReference.ParentFrame = toolBase;
        }

        /// <summary>
        /// Creates a visible geometric frame with the given name and offset on the node and
        /// registers a reference to it in the node's first geometric state. The reference, not the
        /// frame, is returned, because TCPs and compatible types attach to references.
        /// </summary>
        private static IFrameReference AddGeometricBaseFrame(
            [NotNull] IPhysicalObject theNode,
            [NotNull] string baseFrameName,
            [NotNull] Frame baseFrameOffset,
            [CanBeNull] string baseReferenceName)
        {
            IGeometricState state = theNode.GeometricStates[0];

            IGeometricFrame baseFrame = theNode.GeometricFrames.AddNew();
            baseFrame.DisplayName = baseFrameName;
            baseFrame.InvisibleToUser = false;
            baseFrame.Offset = baseFrameOffset;

            IFrameReference baseRef = state.FrameReferences.AddNew();
            baseRef.DisplayName = baseReferenceName;
            baseRef.GeometricFrame = baseFrame;

            return baseRef;
        }

        /// <summary>
        /// An AdditionalTransformations list that is null or empty means a single transformation;
        /// any entry at all switches to the multi-transformation build.
        /// </summary>
        private void CreateNodesForExternalKinematic()
        {
            if (protoMachineVariant.AdditionalTransformations == null 
                || protoMachineVariant.AdditionalTransformations.Count == 0)
            {
                CreateNodesForSingleTrafoExternalKinematic();
                return;
            }

            CreateNodesForMultiTrafoExternalKinematic();
        }

        /// <summary>
        /// Builds the structure from the variant's main transformation, puts a base at its flange
        /// and, when the transformation has one, a TCP at its measurement pin. Every call passes an
        /// empty access rights list.
        /// </summary>
        private void CreateNodesForSingleTrafoExternalKinematic()
        {
            var trafo = protoMachineVariant.Transformation.ToAtomsTrafoDescription();

            kinematicStructureCreator.AddKinematicStructure(
                Machine,
                trafo,
                new AccessRightEntry[] { }
            );

            // The last argument is true only when the preferred position is
            // PreferredPositionStopper; it is the only external kinematic property read here.
            kinematicStructureCreator.AddBaseToMachine(
                Machine,
                trafo.Flange,
                new AccessRightEntry[] { },
                protoMachineVariant.ExternalKinematicProperties.PreferredPosition == PreferredPosition.PreferredPositionStopper
            );

            if (trafo.MeasurementPin.HasValue)
            {
                kinematicStructureCreator.AddTcpToMachine(
                    Machine,
                    trafo.MeasurementPin.Value,
                    new AccessRightEntry[] { },
                    true
                );
            }
        }

        /// <summary>
        /// Builds one structure from the main transformation followed by every additional one, then
        /// pairs each transformation with an end node to attach its flange base and optional
        /// measurement pin.
        /// </summary>
        private void CreateNodesForMultiTrafoExternalKinematic()
        {
            var trafos = new List<TrafoDescription>();

            trafos.Add(
                protoMachineVariant.Transformation.ToAtomsTrafoDescription()
            );

            trafos.AddRange(
                protoMachineVariant.AdditionalTransformations.Select(t => t.ToAtomsTrafoDescription())
            );

            kinematicStructureCreator.AddKinematicStructure(
                Machine,
                trafos,
                new AccessRightEntry[] { }
            );

            // endNodes[i] is used for trafos[i], so the structure must yield at least one end node
            // per transformation, in the same order as the list above.
            var endNodes = Machine.GetEndNodes();

            var trafoNumber = 0;
            // A 1-based counter used only for display names: with three transformations the frames
            // become "Flange Base 1" to "Flange Base 3" and pins "Measurement Pin 1" to
            // "Measurement Pin 3". It stays one ahead of trafoNumber.
            var kinematicNodeIndex = 1;

            foreach (var trafo in trafos)
            {
                var nodeService = MadaServices.GetKinematicNodeService(endNodes[trafoNumber++]);

                var geometricBaseFrame = nodeService.AttachBaseFrame(
                    trafo.Flange,
                    $"Flange Base {kinematicNodeIndex}"
                );

                // Marks this frame as a flange base, which the single-transformation path leaves
                // to AddBaseToMachine.
                geometricBaseFrame.SetFlangeBaseFlag(true);
                
                AccessRightsManager.SetAccessRightsForTools(
                    geometricBaseFrame,
                    new AccessRightEntry[] { }
                );

                if (trafo.MeasurementPin.HasValue)
                {
                    var tcp = nodeService.AttachMeasurementPin(
                        trafo.MeasurementPin.Value,
                        $"Measurement Pin {kinematicNodeIndex}"
                    );

                    AccessRightsManager.SetAccessRightsForTools(
                        tcp,
                        new AccessRightEntry[] { }
                    );
                }

                kinematicNodeIndex++;
            }
        }

        /// <summary>
        /// Turns the variant's six-axis robot description into one frame per node and writes each
        /// frame as the offset of that node's first geometric state. Missing LengthA or LengthB
        /// count as 0.0.
        /// </summary>
        private void SetPositionsOfKinematicStructure(IKinematicMachine machine)
        {
            var positions = KinematicMachineAtomizer.ConvertLandaliaSixAxisInFrames(
                new LandaliaDhSixAxesRobot
                {
                    LengthA = this.protoMachineVariant.RobotProperties.LengthA ?? 0.0,
                    LengthB = this.protoMachineVariant.RobotProperties.LengthB ?? 0.0,
                    TiRoRo = this.protoMachineVariant.RobotProperties.Tiroro.ToAtomsFrame(),
                    Tx3p3 = this.protoMachineVariant.RobotProperties.Tx3P3.ToAtomsFrame(),
                    Tflwp = this.protoMachineVariant.RobotProperties.Tflwp.ToAtomsFrame()
                });

            var kinematicNodes = machine.KinematicNodes;
            // Positions are taken by node index, so the converter must return at least as many
            // frames as the machine has kinematic nodes.
            for (var index = 0; index < kinematicNodes.Count(); index++)
            {
                kinematicNodes[index].GeometricStates[0].Offset = positions[index];
            }
        }

        /// <summary>
        /// Loads the load data file as UTF-8 text into LdpData. A missing variant, robot
        /// properties, load data or blank Id skips the import without error.
        /// </summary>
        private void AddLdpData([NotNull] IKinematicMachineParametersKrc parameters)
        {
            if (string.IsNullOrWhiteSpace(protoMachineVariant?.RobotProperties?.LoadData?.Id))
            {
                return;
            }

            var fileContent = filesCatalog.GetCatalogFileContent(this.protoMachineVariant.RobotProperties.LoadData.Id, Encoding.UTF8);
            parameters.LdpData.SetValueIfHasValue(EnvironmentContext, fileContent);
        }

        /// <summary>
        /// Copies the four supply values from the variant and, for each optional supply file,
        /// stores its name as a parameter and its content as an external file of the machine.
        /// CommonProperties and SupplyRequirements are dereferenced directly, so both must be set.
        /// </summary>
        private void AddPayloadInfo(IKinematicMachine kinematicMachine, IKinematicMachineParametersKrc kinematicMachineParameters)
        {
            kinematicMachineParameters.RequiredBallastResistorPack.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties.SupplyRequirements.RequiredBallastResistorPack);
            kinematicMachineParameters.RequiredIntermediateCircuitVoltage.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties.SupplyRequirements.RequiredIntermediateCircuitVoltage);
            kinematicMachineParameters.ClockingVoltage.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties.SupplyRequirements.ClockingVoltage);
            kinematicMachineParameters.SupplyType.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties.SupplyRequirements.SupplyType);

            var supplyFile = this.protoMachineVariant.CommonProperties.SupplyRequirements.SupplyFile;
            if (supplyFile != null)
            {
                kinematicMachineParameters.SupplyFileName.SetValueIfHasValue(EnvironmentContext, supplyFile.Name);
                // The using block disposes the catalog stream once the connector has taken the
                // content; both supply files land in the same Mada\Model\SupplyServo folder under
                // their own names.
                using (var source = this.filesCatalog.Open(supplyFile.Id))
                {
                    ObjectStoreConnector.AddExternalFileAsStream(
                        kinematicMachine,
                        "Mada\\Model\\SupplyServo\\" + supplyFile.Name,
                        source);
                }
            }

            var supplyServoFile = this.protoMachineVariant.CommonProperties.SupplyRequirements.SupplyServoFile;
            if (supplyServoFile != null)
            {
                kinematicMachineParameters.SupplyServoFileName.SetValueIfHasValue(EnvironmentContext, supplyServoFile.Name);
                using (var source = this.filesCatalog.Open(supplyServoFile.Id))
                {
                    ObjectStoreConnector.AddExternalFileAsStream(
                        kinematicMachine,
                        "Mada\\Model\\SupplyServo\\" + supplyServoFile.Name,
                        source);
                }
            }
        }

        /// <summary>
        /// Builds an external kinematic: root at Frame.Zero with write access for all tools,
        /// machine-level flags, the node structure, linear unit data and then per-node import. It
        /// ends with couplings, ramp stop flags and supply information.
        /// </summary>
        private void CreateExternalKinematic([NotNull] ContextInfo nodeContext)
        {
            var kinematicMachineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(Machine, EnvironmentContext);

            this.kinematicStructureCreator.AddKinematicRootStructure(
                Machine,
                Frame.Zero,
                AllToolsWriteAccess);

            kinematicMachineParameters.SupplyVoltage.SetValueIfHasValue(
                    EnvironmentContext,
                    protoMachineVariant.SupplyVoltage.ToSupplyVoltage());

            kinematicMachineParameters.TrafoDisabled.SetValueIfHasValue(
                EnvironmentContext, 
                this.protoMachineVariant.ExternalKinematicProperties.TrafoDisabled
            );

            if (this.protoMachineVariant.AdditionalTransformations != null
                && this.protoMachineVariant.AdditionalTransformations.Count > 0)
            {
                // MultiTrafo is only ever set to true here; with no additional transformations it
                // is left as it was.
                kinematicMachineParameters.MultiTrafo.SetValue(
                    EnvironmentContext, 
                    true
                );
            }

            if (this.protoMachineVariant.DynamicTransformation != null)
            {               
                // The protobuf message is serialized and stored as a base64 string property, so it
                // can be read back later without a dedicated parameter type.
                BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(this.Machine.PropertiesRoot, @"Mada\Model\DynamicTransformation", this.protoMachineVariant.DynamicTransformation.ToByteString().ToBase64());
            }

            kinematicMachineParameters.BrkDelEx.SetValueIfHasValue(
                EnvironmentContext,
                this.protoMachineVariant.ExternalKinematicProperties.BrkDelEx
            );

            // Nodes must exist before the axis number list below is built and before node
            // parameters are looked up.
            CreateNodesForExternalKinematic();

            // One entry per node, equal to index + 1: three nodes give [1, 2, 3].
            var kinematicNodeAxisNumbers = Machine.KinematicNodes
                .Select((kinematicNode, index) => index + 1)
                .ToList();

            if (this.protoMachineVariant.ExternalKinematicProperties?.LinearUnitMetadata != null)
            {
                // Both linear unit blocks are optional and independent; a variant may carry
                // metadata, configuration, both or neither.
                SetLinearUnitMetadataForExternalKinematic(
                    ParametersFactory.GetParameters<ILinearUnitConfigurationProposal>(Machine, EnvironmentContext),
                    this.protoMachineVariant.ExternalKinematicProperties.LinearUnitMetadata,
                    EnvironmentContext);
            }

            if (this.protoMachineVariant.ExternalKinematicProperties?.LinearUnitConfiguration != null)
            {
                SetLinearUnitConfigurationForExternalKinematic(
                    ParametersFactory.GetParameters<IExternalKinematicMachineParameters>(Machine, EnvironmentContext),
                    this.protoMachineVariant.ExternalKinematicProperties.LinearUnitConfiguration,
                    EnvironmentContext);
            }
            // Added once, before the loop, to the same context that every node protomizer then
            // receives.
            nodeContext.Add("AxisCount", Machine.KinematicNodes.Count);

            for (var i = 0; i < Machine.KinematicNodes.Count; i++)
            {
                var actKinematicNode = Machine.KinematicNodes[i];
                IKinematicNodeParametersKrc nodeParams = ParametersFactory.GetParameters<IKinematicNodeParametersKrc>(actKinematicNode, EnvironmentContext);

                if (nodeParams.Interpolator.Exists
                    && nodeParams.Interpolator.Value != "KRC")
                {
                    // This is no Landalia Robot
                    //  -> we read the axisNumbers from the model, not from the interpolator
                    continue;
                }
                // A new protomizer per node, sharing the connector and access rights manager of
                // this instance so all writes go to the same store.
                var nodeProtomizer = new KinematicNodeProtomizer(
                    EnvironmentContext,
                    this.ParametersFactory,
                    this.protoMachineVariant,
                    this.filesCatalog
                )
                {
                    ObjectStoreConnector = ObjectStoreConnector,
                    AccessRightsManager = AccessRightsManager,
                    KinematicNode = actKinematicNode
                };

                // External axes are named after their axis number:
                // kinematic node index 0 gives axis number 1 and name "E1", index 7 gives axis
                // number 8 and name "E8". The number is always index + 1, taken from
                // kinematicNodeAxisNumbers.
                SetNodeContext(nodeContext, kinematicNodeAxisNumbers[i], $"E{kinematicNodeAxisNumbers[i]}", i);
                // The same nodeContext object goes to every node; SetNodeContext has just replaced
                // its axis keys, while KinematicType, MachineVendor, montage variants and
                // AxisCount stay the same.
                nodeProtomizer.ImportMada(nodeContext);
            }

            // Runs over every kinematic node, including those skipped by the interpolator check
            // above.
            ImportCouplings();

            // External kinematics always get both ramp stop approvals as false, unlike robots,
            // which read them from the variant.
            kinematicMachineParameters.RampStopApproved.SetValueIfHasValue(EnvironmentContext, false);
            kinematicMachineParameters.RampStopCustomerApproved.SetValueIfHasValue(EnvironmentContext, false);

            kinematicMachineParameters.UseDynamicModel.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties?.UseDynamicModel);

            AddPayloadInfo(Machine, kinematicMachineParameters);
        }

        /// <summary>
        /// Updates or adds AxisNumber, AxisName and AxisIndex. Each key is checked with Contains
        /// first, so on the second and later calls the existing value is replaced through the
        /// indexer instead of being added again.
        /// </summary>
        private static void SetNodeContext(ContextInfo context, int axisNumber, string axisName, int axisIndex)
        {
            if (context.Contains("AxisNumber"))
            {
                context["AxisNumber"] = axisNumber;
            }
            else
            {
                context.Add("AxisNumber", axisNumber);
            }
            if (context.Contains("AxisName"))
            {
                context["AxisName"] = axisName;
            }
            else
            {
                context.Add("AxisName", axisName);
            }
            if (context.Contains("AxisIndex"))
            {
                context["AxisIndex"] = axisIndex;
            }
            else
            {
                context.Add("AxisIndex", axisIndex);
            }
        }

        /// <summary>
        /// Splits the nodes into a main axes group and a wrist axes group by position: with six
        /// nodes Group 1 holds indexes 0 to 2 (A1 to A3) and Group 2 holds 3 to 5 (A4 to A6). Three
        /// nodes give only Group 1; fewer than three give no group.
        /// </summary>
        private void CreateNodeGroups()
        {
            // group mainAxes
            if (Machine.KinematicNodes.Count >= 3)
            {
                var mainAxesGroup = ObjectStoreConnector.Create<IKinematicNodeGroup>("Group 1");
                ObjectStoreConnector.Add(Machine.KinematicNodeGroups, mainAxesGroup);
                for (var i = 0; i <= 2; i++)
                {
                    ObjectStoreConnector.Add(mainAxesGroup.KinematicNodes, Machine.KinematicNodes[i]);
                }

                var mainAxesNodeGroupParams = ParametersFactory.GetParameters<IKinematicNodeGroupParametersKrc>(mainAxesGroup, EnvironmentContext);

                mainAxesNodeGroupParams.GroupType.SetValueIfHasValue(EnvironmentContext, KinematicGroupType.MainAxes);
                // The metadata places the group type under RobotTransformationParameters, the same
                // group as the frame and length parameters set in ImportDollarMachineDat.
                mainAxesNodeGroupParams.GroupType.AddMetaData("Group", "RobotTransformationParameters");

                mainAxesNodeGroupParams.MainAxisModel.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.MainAxisModelType.ToAtomsMainAxisModelType());
                mainAxesNodeGroupParams.MainAxisModel.AddMetaData("Group", "RobotTransformationParameters");
            }

            // group wrestAxes
            if (Machine.KinematicNodes.Count >= 4)
            {
                var wristAxesGroup = ObjectStoreConnector.Create<IKinematicNodeGroup>("Group 2");
                // Despite its name this is the last node index, used as the inclusive end of the
                // wrist range.
                var lastAxisNumber = Machine.KinematicNodes.Count() - 1;
                ObjectStoreConnector.Add(Machine.KinematicNodeGroups, wristAxesGroup);
                for (var i = 3; i <= lastAxisNumber; i++)
                {
                    ObjectStoreConnector.Add(wristAxesGroup.KinematicNodes, Machine.KinematicNodes[i]);
                }

                var wristAxesNodeGroupParams = ParametersFactory.GetParameters<IKinematicNodeGroupParametersKrc>(wristAxesGroup, EnvironmentContext);

                wristAxesNodeGroupParams.GroupType.SetValueIfHasValue(EnvironmentContext, KinematicGroupType.WristAxes);
                wristAxesNodeGroupParams.GroupType.AddMetaData("Group", "RobotTransformationParameters");

                wristAxesNodeGroupParams.WristAxisModel.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.WristAxisModelType.ToAtomsWristAxisModelType());
                wristAxesNodeGroupParams.WristAxisModel.AddMetaData("Group", "RobotTransformationParameters");
            }
        }

        /// <summary>
        /// Builds a robot: imports machine-level data and files, creates one node per catalog axis,
        /// groups nodes, adds couplings, root and structure, and then positions, flange base and
        /// TCP. The steps run in that order because positions, groups and couplings index the nodes
        /// created in the loop.
        /// </summary>
        private void CreateRobotOrKmc([NotNull] ContextInfo basicInfo)
        {
            var kinematicMachineParameters = ParametersFactory.GetParameters<IKinematicMachineParametersKrc>(Machine, EnvironmentContext);

            // Written from the caller's context first; MachineMontageVariants is written again
            // near the end of this method from OtherOrientations.
            if (basicInfo.ContainsKey("MachineMontageVariants"))
            {
                var mountingOptions = basicInfo.Get<MachineMontageVariantsInfo>("MachineMontageVariants");
                kinematicMachineParameters.MachineMontageVariants.SetValueIfHasValue(
                    EnvironmentContext,
                    mountingOptions);
            }

            // These imports touch only machine-level parameters and files, so they run before any
            // kinematic node is created.
            ImportDollarMachineDat(kinematicMachineParameters);
            ImportDollarRobcorDat(kinematicMachineParameters);
            ImportMotionDriverInis(kinematicMachineParameters);
            ImportCtlGainTabBin(kinematicMachineParameters);
            ImportStiffTabBin();
            ImportDampTabBin();

            // The node count comes from the catalog axes, so a variant with six axes produces
            // nodes A1 to A6.
            var numberOfAxes = this.protoMachineVariant.Axes.Count;

            // One protomizer is reused for every axis; its KinematicNode is swapped before each
            // ImportMada call.
            var nodeProtomizer = new KinematicNodeProtomizer(
                EnvironmentContext,
                this.ParametersFactory,
                this.protoMachineVariant,
                this.filesCatalog
            )
            {
                ObjectStoreConnector = ObjectStoreConnector,
                AccessRightsManager = AccessRightsManager
            };

            for (var axisNumber = 1; axisNumber <= numberOfAxes; axisNumber++)
            {
                var nodeName = $"A{axisNumber}";
                var kinematicNode = ObjectStoreConnector.Create<IKinematicNode>(nodeName);
                kinematicNode.DisplayName = nodeName;
                // Nodes are appended in axis order, so index i holds axis i + 1; CreateNodeGroups
                // and SetPositionsOfKinematicStructure rely on that order.
                ObjectStoreConnector.Add(Machine.KinematicNodes, kinematicNode);

                // Unlike the external kinematic path, each axis gets its own context, copied from
                // basicInfo and extended with the axis keys.
                var nodeContext = new ContextInfo();

                foreach (var actProperty in basicInfo)
                {
                    nodeContext.Add(actProperty.Key, actProperty.Value);
                }

                // For the third of six axes this adds AxisNumber 3, AxisIndex 2, AxisName "A3" and
                // AxisCount 6.
                nodeContext.Add("AxisNumber", axisNumber);
                nodeContext.Add("AxisIndex", axisNumber - 1);
                nodeContext.Add("AxisName", nodeName);
                nodeContext.Add("AxisCount", numberOfAxes);

                nodeProtomizer.KinematicNode = kinematicNode;
                nodeProtomizer.ImportMada(nodeContext);
            }

            CreateNodeGroups();
            ImportCouplings();

            // The root frame comes from the transformation's Root; when either the transformation
            // or its Root is missing, Frame.Zero is used.
            this.kinematicStructureCreator.AddKinematicRootStructure(
                Machine,
                protoMachineVariant.Transformation?.Root?.ToAtomsFrame() ?? Frame.Zero,
                AllToolsWriteAccessSmartHmiAndWoVRestorable);

            // The transformation, Eko, motion modes, default flange load data and static rigid
            // body are each stored as a base64-encoded protobuf property under Mada\Model only
            // when present.
            if (this.protoMachineVariant.Transformation != null)
            {
                BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(this.Machine.PropertiesRoot, @"Mada\Model\Transformation", this.protoMachineVariant.Transformation.ToByteString().ToBase64());
            }

            var eko = this.protoMachineVariant.RobotProperties?.EkoProperties;
            if (eko != null)
            {
                BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(this.Machine.PropertiesRoot, @"Mada\Model\Eko", eko.ToByteString().ToBase64());
            }

            var motionModes = this.protoMachineVariant.RobotProperties?.MotionModes;
            if (motionModes != null)
            {
                BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(this.Machine.PropertiesRoot, @"Mada\Model\MotionModes", motionModes.ToByteString().ToBase64());
            }

            var counterbalancingType = this.protoMachineVariant.RobotProperties?.CounterbalancingType;
            if (counterbalancingType.HasValue)
            {
                // The nullable enum is stored as text through ToString, which gives the enum
                // member's name.
                BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(this.Machine.PropertiesRoot, @"Mada\Model\CounterbalancingType", counterbalancingType.ToString());
            }

            var defaultFlangeLoadData = this.protoMachineVariant.RobotProperties?.DefaultFlangeLoadData;
            if (defaultFlangeLoadData != null)
            {
                BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(this.Machine.PropertiesRoot, @"Mada\Model\DefaultFlangeLoadData", defaultFlangeLoadData.ToByteString().ToBase64());

                // Besides the property, the default end node receives the converted load data
                // directly; without a default end node only the property is written.
                var defaultEndNode = this.Machine.DefaultEndNode();

                if (defaultEndNode != null)
                {
                    defaultEndNode.DefaultLoadData = defaultFlangeLoadData.ToAtomsLoadData();
                }
            }

            var staticRigidBody = this.protoMachineVariant.RobotProperties?.StaticRigidBody;
            if (staticRigidBody != null)
            {
                BelneVel.Atoms.PropertiesNodeExtensions.CreateProperty(this.Machine.PropertiesRoot, @"Mada\Model\StaticRigidBody", staticRigidBody.ToByteString().ToBase64());
            }

            // SetPositionsOfKinematicStructure and AddBasesAndTcpToRobot run after the structure
            // is added, as both index into each node's GeometricStates[0].
            this.kinematicStructureCreator.AddKinematicStructure(Machine, AllToolsDenyAllAccessExceptRestorable);
            SetPositionsOfKinematicStructure(Machine);
            AddBasesAndTcpToRobot(Machine);

            AddLdpData(kinematicMachineParameters);

            // Missing CommonProperties or a missing flag both give false.
            kinematicMachineParameters.RampStopApproved.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties?.RampStopApproved ?? false);
            kinematicMachineParameters.RampStopCustomerApproved.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties?.RampStopCustomerApproved ?? false);

            kinematicMachineParameters.UseDynamicModel.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.CommonProperties?.UseDynamicModel);

            // Any null link in the chain gives null, and that null is passed to the setter.
            var dynamicModelPlatformData = this.protoMachineVariant.RobotProperties?.DynamicData?.Platform?.ToPlatformElement()?.Element?.ToString();
            kinematicMachineParameters.DynamicModelPlatformData.SetValueIfHasValue(EnvironmentContext, dynamicModelPlatformData);

            kinematicMachineParameters.MachineMontageVariants.SetValueIfHasValue(
                EnvironmentContext,
                this.protoMachineVariant.RobotProperties?.OtherOrientations.ToMachineMontageVariantsInfo()
            );

            kinematicMachineParameters.DeltaWorkspace.SetValueIfHasValue(
                EnvironmentContext,
                this.protoMachineVariant.RobotProperties?.DeltaWorkspace?.ToDeltaWorkspace()
            );

            // Uses SetValue instead of SetValueIfHasValue and runs only when DhParameters is
            // present; the message is stored as base64 text.
            if (this.protoMachineVariant.RobotProperties?.DhParameters != null)
            {
                kinematicMachineParameters.DenavitHartenbergParameters.SetValue(
                    EnvironmentContext,
                    this.protoMachineVariant.RobotProperties.DhParameters.ToByteString().ToBase64());
            }

            AddPayloadInfo(Machine, kinematicMachineParameters);
        }

        /// <summary>
        /// Adds coupling connections for every node and every coupling its catalog axis lists.
        /// </summary>
        private void ImportCouplings()
        {
            foreach (IKinematicNode kinematicNode in this.Machine.KinematicNodes)
            {
                ImportCouplingsForAxis(kinematicNode);
            }
        }

        private void ImportCouplingsForAxis(IKinematicNode kinematicNode)
        {
            // The node is matched to the catalog axis whose Number equals its GetIndex result;
            // First throws InvalidOperationException when no axis has that number.
            var axisNumber = kinematicNode.GetIndex(IndexScope.KinematicMachine, 1);
            var protoAxis = protoMachineVariant.Axes.First(axis => axis.Number == axisNumber);
            foreach (AxisCoupling coupling in protoAxis.Couplings)
            {
                // The sink is looked up the same way by CouplingAxisNumber and may be null when no
                // node matches; CreateConnection still builds the connection then.
                IKinematicNode couplingSink =
                    kinematicNode.KinematicMachine.KinematicNodes.FirstOrDefault(k => k.GetIndex(IndexScope.KinematicMachine, 1) == coupling.CouplingAxisNumber);
                CreateCoupling(
                    coupling,
                    kinematicNode,
                    couplingSink);
            }
        }

        /// <summary>
        /// The coupling ratio is kept as separate Numerator and Denominator values taken from the
        /// catalog CouplingFactor, and the connection is registered in Machine.Connections.
        /// </summary>
        private void CreateCoupling(AxisCoupling protoAxisCoupling, IKinematicNode source, IKinematicNode sink)
        {
            var couplingConnection = CreateConnection(source, sink);
            couplingConnection.Numerator = protoAxisCoupling.CouplingFactor.Numerator;
            couplingConnection.Denominator = protoAxisCoupling.CouplingFactor.Denominator;
            ObjectStoreConnector.Add(Machine.Connections, couplingConnection);
        }

        private IAxisCouplingConnection CreateConnection(INamedDomainObject source, INamedDomainObject sink)
        {
            // The name is source name, "To", sink name, with "<Null>" standing in for a missing
            // side.
            var name = (source == null ? "<Null>" : source.SimpleName()) + "To" + (sink == null ? "<Null>" : sink.SimpleName());
            var domainConnection = ObjectStoreConnector.Create<IAxisCouplingConnection>(name);
            domainConnection.Source = source;
            domainConnection.Sink = sink;
            domainConnection.ConnectionId = null;
            return domainConnection;
        }

        /// <summary>
        /// Writes the control parameter, lets ControllerTypeCorrector decide between STANDARD and
        /// MODEL, and stores CtrlGainTab.bin when the catalog has one. The same ControlParameter
        /// value was already written by ImportDollarRobcorDat.
        /// </summary>
        private void ImportCtlGainTabBin([NotNull] IKinematicMachineParametersKrc parameters)
        {
            parameters.ControlParameter.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.ControlParameter.ToAtomsControlParameters());
            // Starts as STANDARD; Correct receives it by ref and may change it based on the
            // machine.
            var corrected = ControlParameterEnumKrc.STANDARD;

            var controllerTypeCorrector = new ControllerTypeCorrector();
            controllerTypeCorrector.Correct(Machine, ref corrected);

            // Declared outside the try so the finally block can release the stream even when the
            // MODEL check below throws.
            Stream stream = null;

            try
            {
                if (this.protoMachineVariant.RobotProperties.CtrlGainTab != null)
                {
                    stream = this.filesCatalog.Open(this.protoMachineVariant.RobotProperties.CtrlGainTab.Id);
                }

                // STANDARD accepts the file as optional, MODEL requires it and throws
                // ArgumentException without it, and any other value throws
                // ArgumentOutOfRangeException.
                switch (corrected)
                {
                    case ControlParameterEnumKrc.STANDARD:
                        break;
                    case ControlParameterEnumKrc.MODEL:
                        if (stream == null)
                        {
                            throw new ArgumentException("CtrlGainTab.bin expected for a Robot with model based controller");
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (stream != null)
                {
                    ObjectStoreConnector.AddExternalFileAsStream(Machine, @"Config\User\COMMON\Mada\CtrlGainTab.bin", stream);
                }
            }
            finally
            {
                if (stream != null)
                {
                    // Open from Stream opens the file, which conflicts with deletion on the next import
                    stream.Close();
                }
                stream?.Dispose();
            }
        }

        /// <summary>
        /// Stores the optional StiffTab file under Config\User\COMMON\Mada; without a catalog entry
        /// nothing is written. The stream is released in finally as in ImportCtlGainTabBin.
        /// </summary>
        private void ImportStiffTabBin()
        {
            Stream stream = null;
            try
            {
                if (this.protoMachineVariant.RobotProperties.StiffTab != null)
                {
                    stream = this.filesCatalog.Open(this.protoMachineVariant.RobotProperties.StiffTab.Id);
                }

                if (stream != null)
                {
                    ObjectStoreConnector.AddExternalFileAsStream(Machine, @"Config\User\COMMON\Mada\StiffTab.bin", stream);
                }
            }
            finally
            {
                if (stream != null)
                {
                    // Open from Stream opens the file, which conflicts with deletion on the next import
                    stream.Close();
                }
                stream?.Dispose();
            }
        }

        /// <summary>
        /// Same pattern as ImportStiffTabBin for the optional DampTab file.
        /// </summary>
        private void ImportDampTabBin()
        {
            Stream stream = null;
            try
            {
                if (this.protoMachineVariant.RobotProperties.DampTab != null)
                {
                    stream = this.filesCatalog.Open(this.protoMachineVariant.RobotProperties.DampTab.Id);
                }

                if (stream != null)
                {
                    ObjectStoreConnector.AddExternalFileAsStream(Machine, @"Config\User\COMMON\Mada\DampTab.bin", stream);
                }
            }
            finally
            {
                if (stream != null)
                {
                    // Open from Stream opens the file, which conflicts with deletion on the next import
                    stream.Close();
                }
                stream?.Dispose();
            }
        }

        /// <summary>
        /// Copies the robot's machine-level values from RobotProperties into KRC parameters and
        /// tags some with metadata groups. It finishes with the axis sequence and axis workspaces.
        /// </summary>
        private void ImportDollarMachineDat([NotNull] IKinematicMachineParametersKrc parameters)
        {
            parameters.TrafoName.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.TrafoName);

            // MachineOrientation is written twice: first from the root frame's A, B and C angles
            // when a root exists, then from the variant's Orientation on the next statement, which
            // runs last.
            if (protoMachineVariant.Transformation?.Root != null)
            {
                BelneVel.Atoms.Kinematic.Frame rootFrame = protoMachineVariant.Transformation.Root.ToAtomsFrame();
                parameters.MachineOrientation.SetValueIfHasValue(EnvironmentContext,
                    MachineOrientationUtil.GetOrienation(rootFrame.A, rootFrame.B, rootFrame.C).ToString());
            }

            parameters.MachineOrientation.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.Orientation.ToAtomsMachineOrientation().ToString());
            parameters.SupplyVoltage.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.SupplyVoltage.ToSupplyVoltage());
            // The view model metadata is added only when the setter reports that it wrote a value.
            if (parameters.ActiveKarMask.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.RobotProperties.ActiveKarMask))
            {
                parameters.ActiveKarMask.AddMetaData("ViewModelType", "ActiveKarMaskParameterViewModel");
            }
            parameters.SingulPos1.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.SingulPos1);
            parameters.SingulPos2.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.SingulPos2);
            parameters.SingulPos3.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.SingulPos3);
            parameters.RedVelCpc.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.RedVelCpc);
            parameters.TechMax.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.TechMax);
            parameters.VelCpT1.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.VelCpT1);
            parameters.SpeedLimitTeachMode.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.SpeedLimitTeachMode);
            parameters.RedJusUeb.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.RedJusUeb);
            parameters.RedAccDyn.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.RedAccDyn);
            parameters.IndividualMames.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.IndividualMames.ToAtomsIndividualMames());
            parameters.KinematicClass.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.KinematicClass.ToAtomsKinematicClass());
            parameters.RedAccCpc.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.RedAccCpc);
            parameters.AccMa.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.AccMa.ToAtomsCp());
            parameters.VelMa.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.VelMa.ToAtomsCp());
            parameters.JerkCp.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.MaximumJerkPathAcceleration);
            parameters.JerkOri.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.MaximumJerkOrientationAcceleration);
            parameters.RedT1.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.RedT1);
            parameters.DefFltPtp.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.DefFltPtp);
            parameters.DefFltCp.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.DefFltCp);
            parameters.DefOvJog.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.DefOvJog);

            ImportBrakeMode(parameters);
            ImportBrakeDelay(parameters);
            parameters.GeartorqMon.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.GeartorqMon);
            parameters.AccActMa.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.AccActMa);
            parameters.VelActMa.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.VelActMa);
            parameters.DisWrp1.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.DisWrp1);
            parameters.DisWrp2.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.DisWrp2);
            parameters.OriCheck.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.OriCheck);
            // The frame and length parameters Tiroro, LengthA, LengthB, Dh4, Dh5 and A4Parallel
            // get the RobotTransformationParameters group only when a value was written.
            if (parameters.Tiroro.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.Tiroro.ToAtomsFrame()))
            {
                parameters.Tiroro.AddMetaData("Group", "RobotTransformationParameters");
            }

            parameters.Tflwp.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.RobotProperties.Tflwp.ToAtomsFrame());
            parameters.Tx3p3.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.RobotProperties.Tx3P3.ToAtomsFrame());
            parameters.InPosCar.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.InPosCar);
            parameters.InPosOri.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.InPosOri);
            if (parameters.LengthA.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.LengthA))
            {
                parameters.LengthA.AddMetaData("Group", "RobotTransformationParameters");
            }
            if (parameters.LengthB.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.LengthB))
            {
                parameters.LengthB.AddMetaData("Group", "RobotTransformationParameters");
            }
            if (parameters.Dh4.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.Dh4.ToAtomsDHart()))
            {
                parameters.Dh4.AddMetaData("Group", "RobotTransformationParameters");
            }
            if (parameters.Dh5.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.Dh5.ToAtomsDHart()))
            {
                parameters.Dh5.AddMetaData("Group", "RobotTransformationParameters");
            }
            // The warmup and cooldown parameters are grouped under WarmupParameters, again only
            // when the setter reports a write.
            if (parameters.WarmupTime.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.WarmupTime))
            {
                parameters.WarmupTime.AddMetaData("Group", "WarmupParameters");
            }
            if (parameters.WarmupRedVel.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.WarmupRedVel))
            {
                parameters.WarmupRedVel.AddMetaData("Group", "WarmupParameters");
            }
            if (parameters.CooldownTime.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.CooldownTime))
            {
                parameters.CooldownTime.AddMetaData("Group", "WarmupParameters");
            }
            if (parameters.WarmupSlewRate.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.WarmupSlewRate))
            {
                parameters.WarmupSlewRate.AddMetaData("Group", "WarmupParameters");
            }
            if (parameters.WarmupCurrLimit.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.WarmupCurrLimit))
            {
                parameters.WarmupCurrLimit.AddMetaData("Group", "WarmupParameters");
            }
            if (parameters.WarmupMinFac.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.WarmupMinFac))
            {
                parameters.WarmupMinFac.AddMetaData("Group", "WarmupParameters");
            }
            parameters.StTolTime.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.StTolTime);
            parameters.TcSym.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.TcSym);
            parameters.AccCarTool.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.AccCarTool.ToAtomsFrame());
            parameters.AccCarLimit.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.RobotProperties.AccCarLimit.ToAtomsAccCar());
            parameters.AccCarStop.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.AccCarStop);
            parameters.TmConVel.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.TmConVel);
            parameters.AccOv.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.RobotProperties.AccOv.ToAtomsCp());
            parameters.IllegalSpeed.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.IllegalSpeed);
            parameters.MonitorIllegalSpeed.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.MonitorIllegalSpeed);
            parameters.InStillMa.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.InStillMa);
            parameters.VelEncCo.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.VelEncCo);
            parameters.TlComVal.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.TlComVal);
            parameters.EmstopTime.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.EmstopTime);
            parameters.SrTimeN.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.SrTimeN);
            // Converted only when present, so a missing SrMaxTool leaves the parameter untouched.
            if (protoMachineVariant.RobotProperties.SrMaxTool != null)
            {
                parameters.SrMaxTool.SetValueIfHasValue(
                    EnvironmentContext,
                    this.protoMachineVariant.RobotProperties.SrMaxTool.ToAtomsMaxTool());
            }

            if (parameters.A4Parallel.SetValueIfHasValue(
                EnvironmentContext,
                this.protoMachineVariant.RobotProperties.A4Parallel.ToAtomsA4Parallel()))
            {
                parameters.A4Parallel.AddMetaData("Group", "RobotTransformationParameters");
            }

            SetAxisSequence(parameters);

            SetAxWorkspaces(parameters);
        }

        private void ImportBrakeMode([NotNull] IKinematicMachineParametersKrc parameters)
        {
            parameters.BrkMode.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.BrkMode);
        }

        private void ImportBrakeDelay([NotNull] IKinematicMachineParametersKrc parameters)
        {
            parameters.BrkDelPro.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.BrkDelPro);
            parameters.BrkDelCom.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.RobotProperties.BrkDelCom);
        }

        /// <summary>
        /// Reads the RobCor file as Windows-1252 text; RobCor and its Id are dereferenced directly,
        /// so a robot variant must carry that file.
        /// </summary>
        private void ImportDollarRobcorDat(IKinematicMachineParametersKrc parameters)
        {
            var robCor = filesCatalog.GetCatalogFileContent(protoMachineVariant.RobotProperties.RobCor.Id, Encoding.GetEncoding(1252));
            parameters.RobCorContent.SetValueIfHasValue(EnvironmentContext, robCor);
            parameters.ControlParameter.SetValueIfHasValue(EnvironmentContext, protoMachineVariant.RobotProperties.ControlParameter.ToAtomsControlParameters());
        }

        /// <summary>
        /// Both driver files are optional and read as Windows-1252 text. The brake test safety
        /// factor comes from the first catalog axis only.
        /// </summary>
        private void ImportMotionDriverInis([NotNull] IKinematicMachineParametersKrc parameters)
        {
            string fileContent;
            if (protoMachineVariant.RobotProperties.MotionDriver != null)
            {
                fileContent = filesCatalog.GetCatalogFileContent(this.protoMachineVariant.RobotProperties.MotionDriver.Id, Encoding.GetEncoding(1252));
                parameters.MotionDrvContent.SetValueIfHasValue(EnvironmentContext, fileContent);
            }

            if (protoMachineVariant.RobotProperties.MdlCtlDataDriver != null)
            {
                fileContent = filesCatalog.GetCatalogFileContent(this.protoMachineVariant.RobotProperties.MdlCtlDataDriver.Id, Encoding.GetEncoding(1252));
                parameters.MdlCtlDataDrvIni.SetValueIfHasValue(EnvironmentContext, fileContent);
            }

            // First throws on a variant without axes; a missing BrakeTest or SafetyFactor gives
            // null, and a value such as 1.5 is written as "1.5" in any locale.
            parameters.BrakeTestMaxSafetyFactor.SetValueIfHasValue(EnvironmentContext, this.protoMachineVariant.Axes.First().BrakeTest?.SafetyFactor?.ToString(CultureInfo.InvariantCulture.NumberFormat));
        }

        /// <summary>
        /// Maps the catalog list to 1-based keys: the entry at list index 0 goes to "A1". For [1,
        /// 2, 3, 4, 6, 5], "A5" holds 6 and "A6" holds 5.
        /// </summary>
        private void SetAxisSequence([NotNull] IKinematicMachineParametersKrc parameters)
        {
            var axisSequence = this.protoMachineVariant.RobotProperties.AxisSequence;
            for (var index = 1; index <= axisSequence.Count; index++)
            {
                var positionKey = "A" + index.ToString(System.Globalization.CultureInfo.InvariantCulture);

                IProperty<int> positionParameter = parameters.AxisSequence[positionKey];
                if (positionParameter == null)
                {
                    // A missing key is created with -1 and then overwritten by SetValue on the
                    // next statement.
                    positionParameter = parameters.AxisSequence.AddNew(positionKey);
                    positionParameter.Value = -1;
                }

                positionParameter.SetValue(EnvironmentContext, axisSequence[index - 1]);
            }
        }

        /// <summary>
        /// Adds one workspace node per catalog workspace, copying its name, number and mode; a
        /// parameter object without an AxesWorkspaces collection skips the import.
        /// </summary>
        private void SetAxWorkspaces([NotNull] IKinematicMachineParametersKrc parameters)
        {
            if (parameters.AxesWorkspaces == null)
            {
                return;
            }

            var workspaceCount = 0;
            foreach (Landalia.MachineConfig.Model.AxesWorkspace workspace in this.protoMachineVariant.RobotProperties.AxesWorkspaces)
            {
                // The pre-increment makes the names 1-based: the first catalog workspace becomes
                // "Workspace1".
                IAxesWorkspace workspaceParameter = parameters.AxesWorkspaces.AddNew(
                    string.Format("Workspace{0}", ++workspaceCount));

                workspaceParameter.Name.SetValueIfHasValue(EnvironmentContext, workspace.Name);

                workspaceParameter.WorkspaceNumber.SetValueIfHasValue(EnvironmentContext, workspace.WorkspaceNumber);
                workspaceParameter.Mode.SetValueIfHasValue(EnvironmentContext, workspace.Mode.ToAtomsAxesWorkspaceMode());
            }
        }
    }
}
