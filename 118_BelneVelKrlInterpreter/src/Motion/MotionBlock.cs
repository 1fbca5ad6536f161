/*
 * Data holder for one motion statement: its id, type, syntax node, the snapshot of variables
 * captured for it, and the targets, triggers, stop-when conditions and constant-velocity
 * definitions attached to it. Each list starts empty and is exposed twice. The public properties
 * give mutable lists to code that fills the block, and IMotionBlock exposes the same list
 * instances read-only.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
    internal class MotionBlock : IMotionBlock
    {
        public MotionBlock(int id, [NotNull] IKrlNode statement, MotionBlockType type,
                           [NotNull] IMemorySnapshot memorySnapshot)
        {
            Id = id;
            Statement = statement;
            MemorySnapshot = memorySnapshot;
            Type = type;
            // The capacities are only initial sizes; the lists grow as needed.
            Targets = new List<MotionTarget>(2);
            Triggers = new List<MotionTrigger>(2);
            StopWhenConditions = new List<MotionStopWhen>(1);
            ConstantVelocityDefinitions = new List<MotionConstantVelocity>(2);
        }

        public int Id { get; }
        public MotionBlockType Type { get; }

        [NotNull]
        public IKrlNode Statement { get; }

        [NotNull]
        public IMemorySnapshot MemorySnapshot { get; }

        /// <summary>
        /// Explicit implementations return the same list objects, so later additions show through
        /// the interface.
        /// </summary>
        [NotNull, ItemNotNull]
        IReadOnlyList<IMotionTarget> IMotionBlock.Targets => Targets;

        [NotNull, ItemNotNull]
        IReadOnlyList<IMotionTrigger> IMotionBlock.Triggers => Triggers;

        [NotNull, ItemNotNull]
        IReadOnlyList<IMotionStopWhen> IMotionBlock.StopWhenConditions => StopWhenConditions;

        [NotNull, ItemNotNull]
        IReadOnlyList<IMotionConstantVelocity> IMotionBlock.ConstantVelocityDefinitions
            => ConstantVelocityDefinitions;

        [NotNull, ItemNotNull]
        public List<MotionTarget> Targets { get; }

        [NotNull, ItemNotNull]
        public List<MotionTrigger> Triggers { get; }

        [NotNull, ItemNotNull]
        public List<MotionStopWhen> StopWhenConditions { get; }

        [NotNull, ItemNotNull]
        public List<MotionConstantVelocity> ConstantVelocityDefinitions { get; }

        public override string ToString()
        {
            // Reports only the counts of attached items, not their contents.
            return string.Format(
                                 "Id: {0}, Statement: {1}, Targets: {2}, Triggers: {3}, StopWhenConditions: {4}, ConstantVelocityDefinitions: {5}",
                                 Id,
                                 Statement.ToKrl(), Targets.Count, Triggers.Count, StopWhenConditions.Count,
                                 ConstantVelocityDefinitions.Count);
        }
    }
}
