/*
 * Builds FCL mesh-versus-mesh distance calculators from collision detectors by first turning each
 * detector into a TestPairSet. The selection detector pairs the selected component's node
 * hierarchy against every other world node, and any other detector pairs its node list A against
 * list B. Pairs are either one grouped pair of both node vectors or one pair per A/B node
 * combination, and each carries a collision condition built from the detector's tolerance.
 * CreateDistanceCalculators merges the sets of many detectors into one calculator, while
 * CreateDistanceCalculator handles a single detector. Both return null instead of a calculator
 * when no pairs result.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using LANDALIA.klib.kdist;
using LANDALIA.klib.kgeo;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using TelveVo.Create3D;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator
{
    [Export(typeof(IKLibDistanceCalculatorService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class KLibDistanceCalculatorService : IKLibDistanceCalculatorService
    {
        private readonly IApplication _application;
        private readonly IDetectorManager _detectorManager;
        private readonly IKLibScene _kLibScene;
        private readonly IMessageService _messageService;
        private readonly ISelectionVsWorldDetectorService _selectionVsWorldDetectorService;

        [ImportingConstructor]
        public KLibDistanceCalculatorService([Import] ISelectionVsWorldDetectorService selectionVsWorldDetectorService,
            [Import] IDetectorManager detectorManager, [Import] IApplication application,
            [Import] IMessageService messageService, [Import] IKLibScene kLibScene)
        {
            _detectorManager = detectorManager;
            _application = application;
            _messageService = messageService;
            _kLibScene = kLibScene;
            _selectionVsWorldDetectorService = selectionVsWorldDetectorService;
        }

        /// <summary>
        /// Gathers the pairs of every detector into one set so that a single calculator tests them
        /// all. A detector that yields no pairs is skipped, and its own warning has already been
        /// posted by CreateTestPairSet.
        /// </summary>
        public BaseDistanceCalculator CreateDistanceCalculators(IList<ICollisionDetector> collisionDetectors)
        {
            var allTestPairSet = new TestPairSet();
            foreach (var detector in collisionDetectors)
            {
                var testPairSet = CreateTestPairSet(detector);
                if (!testPairSet.IsNullOrEmpty())
                {
                    allTestPairSet.AddRange(testPairSet);
                }
            }

            // A null result is the only signal of failure here, so callers must check for it
            // before using the calculator.
            if (allTestPairSet.IsNullOrEmpty())
            {
                _messageService.AppendMessage("None of the selected detectors was valid", MessageLevel.Warning);
                return null;
            }

            var distanceCalculator = CreateKLibFclMeshVsMeshDistanceCalculator();
            distanceCalculator.setTestPairSet(allTestPairSet);
            return distanceCalculator;
        }

        /// <summary>
        /// Unlike the list overload, no summary warning is posted when the set is empty, so only
        /// the per-detector warnings from CreateTestPairSet appear.
        /// </summary>
        public BaseDistanceCalculator CreateDistanceCalculator(ICollisionDetector collisionDetector)
        {
            var testPairSet = CreateTestPairSet(collisionDetector);
            if (testPairSet.IsNullOrEmpty())
            {
                return null;
            }

            var distanceCalculator = CreateKLibFclMeshVsMeshDistanceCalculator();
            distanceCalculator.setTestPairSet(testPairSet);
            return distanceCalculator;
        }

        private BaseDistanceCalculator CreateKLibFclMeshVsMeshDistanceCalculator()
        {
            var collisionDataStructureFactory = new MeshCollisionStructureFactory();
            // The same factory instance is passed as both factory arguments, so both sides of
            // every pair get their mesh collision structures from one factory.
            return DistanceCalculatorFCL.createRef(collisionDataStructureFactory, collisionDataStructureFactory);
        }

        /// <summary>
        /// Returns an empty set, never null, so callers can always test or merge the result.
        /// </summary>
        private TestPairSet CreateTestPairSet(ICollisionDetector collisionDetector)
        {
            var testPairSet = new TestPairSet();
            // Skips the detector only when both conditions hold: it is inactive and its kLib
            // settings do not allow inactive detectors. An inactive detector with CreateInactive
            // set still gets pairs.
            if (!collisionDetector.GetKLibSettings().CreateInactive && !collisionDetector.IsActive)
            {
                _messageService.AppendMessage($"{collisionDetector.Name} is not active", MessageLevel.Warning);
                return testPairSet;
            }

            // Being the manager's SelectionDetector is the only thing that routes a detector to
            // the selection-versus-world path instead of its own node lists.
            if (collisionDetector == _detectorManager.SelectionDetector)
            {
                testPairSet = CreateTestPairSetForSelectionVsWorld(_kLibScene.Scene.getRoot(),
                    collisionDetector.Tolerance, collisionDetector.GetKLibSettings().CreateNodeByNode);
            }
            else
            {
                testPairSet = CreateTestPairSet(collisionDetector.NodeListA, collisionDetector.NodeListB,
                    _kLibScene.Scene.getRoot(), collisionDetector.Tolerance,
                    collisionDetector.GetKLibSettings().CreateNodeByNode);
            }

            return testPairSet;
        }

        /// <summary>
        /// For example, with 2 nodes in A and 3 in B, nodeByNode false gives one pair holding both
        /// vectors, and true gives 2 × 3 = 6 pairs, each with its own CollisionCondition from
        /// safetyDistance.
        /// </summary>
        private TestPairSet CreateTestPairSet(IList<ISimNode> simNodesA, IList<ISimNode> simNodesB,
            GeometricNode rootNode, double safetyDistance, bool nodeByNode)
        {
            var testPairSet = new TestPairSet();
            // If either side is empty, no pair can be formed, so an empty set is returned with a
            // warning.
            if (simNodesA.IsNullOrEmpty() || simNodesB.IsNullOrEmpty())
            {
                _messageService.AppendMessage("Collision list is empty", MessageLevel.Warning);
                return testPairSet;
            }

            var geometricNodesA = simNodesA.ToGeometricNodeVector(rootNode);
            var geometricNodesB = simNodesB.ToGeometricNodeVector(rootNode);

            if (!nodeByNode)
            {
                testPairSet = TestPairSet.createRef(TestPair.createRef(geometricNodesA, geometricNodesB,
                    CollisionCondition.createRef(safetyDistance)));
            }
            else
            {
                foreach (var nodeA in geometricNodesA)
                {
                    foreach (var nodeB in geometricNodesB)
                    {
                        testPairSet.Add(TestPair.createRef(nodeA, nodeB, CollisionCondition.createRef(safetyDistance)));
                    }
                }
            }

            return testPairSet;
        }

        /// <summary>
        /// Converts the detector's NodeListEntry collections to sim node lists, then hands them to
        /// the overload above.
        /// </summary>
        private TestPairSet CreateTestPairSet(IReadOnlyCollection<NodeListEntry> nodeListA,
            IReadOnlyCollection<NodeListEntry> nodeListB, GeometricNode rootNode, double safetyDistance,
            bool nodeByNode)
        {
            var simNodeListA = nodeListA.ToSimNodeCollisionList();
            var simNodeListB = nodeListB.ToSimNodeCollisionList();

            return CreateTestPairSet(simNodeListA, simNodeListB, rootNode, safetyDistance, nodeByNode);
        }

        /// <summary>
        /// A null component gives an empty set here. The warning for that case is posted by the
        /// selection service.
        /// </summary>
        private TestPairSet CreateTestPairSetForSelectionVsWorld(GeometricNode rootNode, double safetyDistance,
            bool nodeByNode)
        {
            var simComponent = _selectionVsWorldDetectorService.GetSelectedSimComponent();
            if (simComponent == null)
            {
                return new TestPairSet();
            }

            var nodeListA = simComponent.RootNode.GetLastParentNode().AllChildNodes().ToList();
            // Adds the topmost parent itself to list A, which also keeps it out of list B.
            nodeListA.Add(simComponent.RootNode.GetLastParentNode());
            // The Except call keeps the selected component from being tested against itself.
            // Enumerable.Except also drops duplicate nodes from list B.
            var nodeListB = _application.World.Components.Select(x => x.Nodes).SelectMany(x => x).Except(nodeListA)
                .ToList();
            return CreateTestPairSet(nodeListA, nodeListB, rootNode, safetyDistance, nodeByNode);
        }
    }
}
