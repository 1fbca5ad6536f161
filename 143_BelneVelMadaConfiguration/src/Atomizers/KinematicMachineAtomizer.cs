/*
 * Builds a kinematic machine from a MADA file set: one node per axis listed in KRCAxes.xml, then
 * the axis couplings and the kinematic structure. Each axis node is created and added to Machine.
 * It is then passed to the atomizer the factory picks for it, along with a copy of the caller's
 * context plus the axis's own keys. Couplings and structure are built only after every node
 * exists. Machine must be assigned before ImportMada runs, because it supplies the vendor fallback
 * and receives the nodes.
 */
using System;
using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.Parameters;
using BelneVel.MadaConfiguration.Parsing;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// Imports a kinematic machine from a MADA file set: one node per axis of KRCAxes.xml
    /// (atomized by the node atomizer), then the couplings of $machine.dat and the kinematic structure.
    /// </summary>
    public class KinematicMachineAtomizer : MadaAtomizer
    {
        private readonly IDatModelProvider datModelProvider;
        private readonly IAxisCouplingImporterFactory couplingImporterFactory;
        private readonly IKinematicStructureCreator kinematicStructureCreator;

        public KinematicMachineAtomizer(IEnvironmentContext environmentContext, IMadaAtomizerFactory madaAtomizerFactory,
            IMadaFileLoader madaFileLoader, IParametersFactory parametersFactory, IDatModelProvider datModelProvider,
            IAxisCouplingImporterFactory couplingImporterFactory, IKinematicStructureCreator kinematicStructureCreator)
            : base(environmentContext, madaAtomizerFactory, madaFileLoader, parametersFactory)
        {
            this.datModelProvider = datModelProvider;
            this.couplingImporterFactory = couplingImporterFactory;
            this.kinematicStructureCreator = kinematicStructureCreator;
        }

        /// <summary>
        /// Must be set before ImportMada; it receives the created nodes and is handed to the
        /// coupling importer and the structure creator.
        /// </summary>
        public IKinematicMachine Machine { get; set; }

        /// <summary>
        /// The offsets of the six axes of a DH-described robot, each relative to the one before: A1 at $TIRORO,
        /// A2 at length A along X, A3 at length B along X, A4 at $TX3P3 (the wrist point), A5 in the wrist point,
        /// and A6 carrying the flange offset $TFLWP.
        /// </summary>
        public static IList<Frame> ConvertLandaliaSixAxisInFrames(LandaliaDhSixAxesRobot robot)
        {
            // List position i holds the offset of axis i+1, each relative to the previous one:
            // index 0 is A1 at TiRoRo, index 3 is A4 at Tx3p3, and index 4 is A5 with a zero
            // offset because it sits in the wrist point.
            return new List<Frame>
            {
                robot.TiRoRo,
                new Frame(robot.LengthA, 0, 0, 0, 0, 0),
                new Frame(robot.LengthB, 0, 0, 0, 0, 0),
                robot.Tx3p3,
                Frame.Zero,
                robot.Tflwp,
            };
        }

        public ITransactionService TransactionService { get; set; }

        public IMadaServices MadaServices { get; set; }

        public IPropertyAccess PropertyAccess { get; set; }

        public override void ImportMada(ContextInfo contextInfo)
        {
            if (contextInfo == null)
            {
                throw new ArgumentNullException("contextInfo");
            }

            var kinematicType = contextInfo.GetKinematicType();
            IsRobot = kinematicType == KinematicTypeEnum.Robot;
            // A MachineVendor entry in the context overrides the machine's own Vendor; without
            // either the vendor stays null.
            var vendor = contextInfo.Contains("MachineVendor") ? contextInfo.Get<string>("MachineVendor") : Machine.Vendor;
            // A null vendor counts as not Landalia instead of throwing in Contains.
            IsLandalia = vendor != null && vendor.Contains(LandaliaVendorString);

            // Node order in Machine follows the axis order of the file, which is what makes
            // AxisNumber and AxisIndex line up with the nodes.
            var axes = MadaFileLoader.GetFile<KrcAxesFile>("KRCAxes.xml").Axes.AxisList;
            for (var axisIndex = 0; axisIndex < axes.Count; axisIndex++)
            {
                var nodeName = axes[axisIndex].StandAlone.Name;
                var kinematicNode = ObjectStoreConnector.Create<IKinematicNode>(nodeName);
                kinematicNode.DisplayName = nodeName;
                // The node joins the machine before its atomizer runs, so that atomizer already
                // sees it as part of the machine.
                ObjectStoreConnector.Add(Machine.KinematicNodes, kinematicNode);

                // A fresh context per axis keeps the axis keys out of the caller's context and
                // stops one axis's values from reaching the next.
                var nodeContext = new ContextInfo();
                foreach (var property in contextInfo)
                {
                    nodeContext[property.Key] = property.Value;
                }

                nodeContext["KinematicType"] = kinematicType;
                if (vendor != null)
                {
                    nodeContext["MachineVendor"] = vendor;
                }

                // For the third axis of six this gives AxisNumber 3, AxisIndex 2 and AxisCount 6.
                nodeContext["AxisNumber"] = axisIndex + 1;
                nodeContext["AxisIndex"] = axisIndex;
                nodeContext["AxisName"] = nodeName;
                nodeContext["AxisCount"] = axes.Count;
                AtomizerFactory.GetAtomizer(kinematicNode).ImportMada(nodeContext);
            }

            // Existing coupling connections are removed before import, so importing into an
            // already populated machine does not add them twice.
            var couplingsImporter = couplingImporterFactory.GetImporter(Machine);
            couplingsImporter.RemoveAllCouplingConnections();
            couplingsImporter.ImportCouplings(datModelProvider.GetModel<IMachineDatModel>(), AllToolsWriteAccessSmartHmiAndWoVRestorable);
            // The structure is added last, when all nodes and couplings are in place.
            kinematicStructureCreator.AddKinematicStructure(Machine, AllToolsWriteAccessSmartHmiAndWoVRestorable);
        }
    }
}
