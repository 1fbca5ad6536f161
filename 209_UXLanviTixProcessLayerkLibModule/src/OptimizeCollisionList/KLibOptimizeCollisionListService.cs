/*
 * Builds two node lists for a collision detector by letting the kinematics library optimize a
 * collision check list. CalculateNodes puts settings with CreateInactive and CreateNodeByNode
 * turned on into the detector and saves the joint values of every kinematics structure in the
 * scene. It then builds a check list from those structures and the calculator's test pairs and
 * runs the optimizer. Afterwards it writes the saved joint values back and reapplies the original
 * settings. Nodes named on each side of the optimized test pairs are looked up among the world's
 * component nodes and returned as exclusive member-node entries. If the optimizer throws, an error
 * message is posted and two empty lists are returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LANDALIA.klib.kcollisionutils;
using LANDALIA.klib.kdist;
using LANDALIA.klib.kkin;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Scene;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList
{
    [Export(typeof(IKLibOptimizeCollisionListService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class KLibOptimizeCollisionListService : IKLibOptimizeCollisionListService
    {
        private readonly IApplication _application;
        private readonly IKLibDistanceCalculatorManager _kLibDistCalcManager;
        private readonly IMessageService _messageService;
        private readonly IKLibScene _kLibScene;

        [ImportingConstructor]
        public KLibOptimizeCollisionListService(
            [Import] IKLibScene kLibScene,
            [Import] IKLibDistanceCalculatorManager kLibDistCalcManager,
            [Import] IApplication application,
            [Import] IMessageService messageService)
        {
            _messageService = messageService;
            _kLibScene = kLibScene;
            _kLibDistCalcManager = kLibDistCalcManager;
            _application = application;
        }

        public (IList<NodeListEntry> nodesA, IList<NodeListEntry> nodesB) CalculateNodes(
            ICollisionDetector collisionDetector, int iterations, CollisionCheckTermination termination)
        {
            var originalSettings = collisionDetector.GetKLibSettings();

            var settings = new KLibDistanceCalculatorSettings
            {
                CreateInactive = originalSettings.CreateInactive,
                CreateNodeByNode = originalSettings.CreateNodeByNode
            };

            // Both flags are forced on whatever was copied from the original, and the original
            // object is kept so both return paths can reapply it.
            settings.CreateInactive = true;
            settings.CreateNodeByNode = true;

            collisionDetector.SetKLibSettings(settings);

            // The snapshot is taken before the optimizer runs, so the joint values it holds can be
            // written back afterwards.
            var oldValues = ConvertToRestoredJointValuesDict(_kLibScene.Scene.getKinematicsStructures());

            var kLibDistCalc = _kLibDistCalcManager.GetCalculator(collisionDetector);

            var checkList = CreateCollisionCheckList(_kLibScene.Scene.getKinematicsStructures(), kLibDistCalc);
            var collisionCheckLists = new CollisionCheckListVector {checkList};

            CollisionCheckList optimizedList = null;
            // A failure is only reported, and optimizedList stays null, so the joint and settings
            // restoration below still runs.
            try
            {
                optimizedList = CollisionCheckListUtility.optimizeCollisionCheckList(collisionCheckLists,
                    kLibDistCalc, iterations, termination);
            }
            catch (Exception e)
            {
                _messageService.AppendMessage("KLibOptimizeCollisionListService: " + e.Message, MessageLevel.Error);
            }

            // Restoration comes before the null check, so joint values are written back whether or
            // not optimization succeeded.
            foreach (var value in oldValues)
            {
                value.Key.setJointValues(value.Value);
            }

            var toReturnA = new List<NodeListEntry>();
            var toReturnB = new List<NodeListEntry>();

            if (optimizedList == null)
            {
                // The failure path must also reapply the original settings, or the detector would
                // keep the forced flags.
                collisionDetector.SetKLibSettings(originalSettings);
                return (toReturnA, toReturnB);
            }

            // Each pair's first side is flattened and its names go into a set, so a node that
            // appears in several pairs counts once.
            var nodeNamesA =
                optimizedList.getTestPairs().Select(x => x.getFirst()).SelectMany(x => x).Select(x => x.getID().getName())
                    .ToHashSet();
            var nodeNamesB =
                optimizedList.getTestPairs().Select(x => x.getSecond()).SelectMany(x => x).Select(x => x.getID().getName())
                    .ToHashSet();

            var allNodes = new List<ISimNode>();
            _application.World.Components.ForEach(x => allNodes.AddRange(x.Nodes));

            // Nodes are matched by comparing ToGNodeID with the collected names. World nodes that
            // match no name are dropped, and a node named on both sides ends up in both lists.
            var nodesA = allNodes.Where(x => nodeNamesA.Contains(x.ToGNodeID())).ToList();
            var nodesB = allNodes.Where(x => nodeNamesB.Contains(x.ToGNodeID())).ToList();

            foreach (var item in nodesA)
            {
                toReturnA.Add(new NodeListEntry(item, NodeEntryScope.Exclusive, NodeEntryType.MemberNode));
            }

            foreach (var item in nodesB)
            {
                toReturnB.Add(new NodeListEntry(item, NodeEntryScope.Exclusive, NodeEntryType.MemberNode));
            }

            collisionDetector.SetKLibSettings(originalSettings);

            return (toReturnA, toReturnB);
        }

        /// <summary>
        /// Maps each structure to its current joint values. Dictionary.Add throws if the same
        /// structure occurs twice in the vector.
        /// </summary>
        private static IDictionary<KinematicsStructure, JointValues> ConvertToRestoredJointValuesDict(
            KinematicsStructureRefVector kinematics)
        {
            var retVal = new Dictionary<KinematicsStructure, JointValues>();
            foreach (var kine in kinematics)
            {
                retVal.Add(kine, kine.getJointValues());
            }

            return retVal;
        }

        /// <summary>
        /// Wraps each structure in a composite, creates one check list over them, and fills it from
        /// the distance calculator's test pair set.
        /// </summary>
        private static CollisionCheckList CreateCollisionCheckList(
            KinematicsStructureRefVector kinematics, BaseDistanceCalculator distCalc)
        {
            var composite = new CompositeKinematicsStructureVector();
            foreach (var kine in kinematics)
            {
                composite.Add(CompositeKinematicsStructure.createRef(kine));
            }

            var checkList = CollisionCheckList.createRef(composite);
            checkList.recalculateCollisionList((TestPairRefVector) distCalc.getTestPairSet());

            return checkList;
        }
    }
}
