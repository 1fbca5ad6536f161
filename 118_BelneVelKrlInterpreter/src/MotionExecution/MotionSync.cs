/*
 * Describes one motion synchronization: an id, a cooperation bit mask, and the robots selected by
 * that mask. The public constructor turns each set bit into a 1-based index, reads that robot's
 * NAME and IP_ADDR from its $COOP_KRC record, and asks every motion sync handler for metadata
 * about it. Clone copies each robot together with its metadata, and ToString lists index=name
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.SystemCalls;

namespace BelneVel.KrlInterpreter.MotionExecution
{
    public class MotionSync : IMotionSync, ICloneable
    {
        private readonly List<CooperationRobot> robots;

        public MotionSync(string syncId, int cooperationBitMask, IMemoryAccess memoryAccess, ISystemCallManager systemCallManager)
        {
            SyncId = syncId;
            CooperationBitMask = cooperationBitMask;

            robots = BuildRobotsList(cooperationBitMask, memoryAccess, systemCallManager);
        }

        /// <summary>
        /// Used only by Clone, to take an already built robot list without reading memory again.
        /// </summary>
        private MotionSync(string syncId, int cooperationBitMask, List<CooperationRobot> robots)
        {
            SyncId = syncId;
            CooperationBitMask = cooperationBitMask;
            this.robots = robots;
        }

        public string SyncId { get; }

        public int CooperationBitMask { get; }

        public IReadOnlyList<ICooperationRobot> Robots => robots;

        public object Clone()
        {
            return new MotionSync(SyncId, CooperationBitMask, robots.Select(r => r.Clone()).ToList());
        }

        /// <summary>
        /// Yields the 1-based position of each set bit in ascending order; for mask 5 (binary 101)
        /// it yields 1 and 3, and for mask 0 it yields nothing.
        /// </summary>
        public static IEnumerable<int> GetBitIndexes(int cooperationBitMask)
        {
            const int maximumPossibleBits = 32;
            for (var i = 0; i < maximumPossibleBits; i++)
            {
                if (((1 << i) & cooperationBitMask) > 0)
                {
                    yield return i + 1;
                }
            }
        }

        public override string ToString()
        {
            return $"{nameof(SyncId)}: {SyncId}, {nameof(CooperationBitMask)}: {CooperationBitMask}, {nameof(Robots)}: {string.Join(" ", robots.Select(r => r.CooperationIndex.ToString() + "=" + r.RobotName))}";
        }

        private List<CooperationRobot> BuildRobotsList(int cooperationBitMask, IMemoryAccess memoryAccess, ISystemCallManager systemCallManager)
        {
            var copKrc = memoryAccess.GetValue<IArray>("$COOP_KRC", Requesters.System);

            var result = new List<CooperationRobot>();
            foreach (var coopBitIndex in GetBitIndexes(cooperationBitMask))
            {
                // One record and one metadata lookup per set bit, so the list has as many robots
                // as the mask has set bits, in ascending index order.
                var robotRecord = copKrc.GetValue<IStructure>(coopBitIndex);

                result.Add(new CooperationRobot(coopBitIndex,
                    robotRecord.GetValue<IArray>("NAME").GetStringValue(),
                    robotRecord.GetValue<IArray>("IP_ADDR").GetStringValue(),
                    GetCooperationMetadata(coopBitIndex, systemCallManager)
                ));
            }

            return result;
        }

        private IDictionary<string, object> GetCooperationMetadata(int cooperationIndex, ISystemCallManager systemCallManager)
        {
            var result = new Dictionary<string, object>();
            foreach (var handler in systemCallManager.GetMotionSyncHandlers())
            {
                var handlerMetadata = handler.GetMotionSyncMetadata(cooperationIndex);
                // A handler may return null to contribute nothing for this robot.
                if (handlerMetadata != null)
                {
                    foreach (var keyValuePair in handlerMetadata)
                    {
                        // Dictionary.Add throws if two handlers supply the same key, so keys must
                        // be unique across handlers.
                        result.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }
            return result;
        }
    }
}
