/*
 * Tracks motion targets whose trace entries are still open, keyed by target id, together with the
 * trace entry of the step that queued each one. Removing a target drops it from the lookup but not
 * from a rolling list of the last 200 added. A caller that asks for close motions can therefore
 * still find a recently finished target.
 */
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Tracing.Recording
{
    internal class ActiveMotion
    {
        public ActiveMotion(int targetId, TraceEntry entry, MotionTraceEntry motionEntry)
        {
            this.TargetId = targetId;
            this.Entry = entry;
            this.MotionEntry = motionEntry;
        }

        public int TargetId { get; }

        public TraceEntry Entry { get; }

        public MotionTraceEntry MotionEntry { get; }
    }

    internal class ActiveMotionStore
    {
        /// <summary>
        /// Motions that are still waiting to be reached or discarded, with one entry per target id.
        /// </summary>
        private readonly Dictionary<int, ActiveMotion> activeMotionRecords = new Dictionary<int, ActiveMotion>();
        /// <summary>
        /// The 200 most recently added motions in insertion order, kept regardless of Remove.
        /// </summary>
        private readonly LinkedList<ActiveMotion> lastActiveMotions = new LinkedList<ActiveMotion>();

        public void Add(ActiveMotion activeMotion)
        {
            // Dictionary.Add throws if this target id is already active.
            this.activeMotionRecords.Add(activeMotion.TargetId, activeMotion);

            this.lastActiveMotions.AddLast(activeMotion);
            // When the 201st motion is added, the oldest one falls out.
            if (this.lastActiveMotions.Count > 200)
            {
                this.lastActiveMotions.RemoveFirst();
            }
        }

        public void Remove(int targetId)
        {
            this.activeMotionRecords.Remove(targetId);
        }

        public void Clear()
        {
            this.activeMotionRecords.Clear();
            this.lastActiveMotions.Clear();
        }

        public bool TryGet(int targetId, out ActiveMotion motion)
        {
            if (this.activeMotionRecords.TryGetValue(targetId, out motion))
            {
                return true;
            }

            return false;
        }

        public bool TryGet(int targetId, bool includeCloseMotions, out ActiveMotion motion)
        {
            if (this.activeMotionRecords.TryGetValue(targetId, out motion))
            {
                return true;
            }

            if (!includeCloseMotions)
            {
                return false;
            }

            // Falls back to the recent list, scanning from oldest to newest and returning the
            // first match.
            foreach (var activeMotion in this.lastActiveMotions)
            {
                if (activeMotion.TargetId == targetId)
                {
                    motion = activeMotion;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches by the step number of the owning trace entry and by the motion's statement,
        /// scanning only the active motions one by one.
        /// </summary>
        public bool TryGet(long stepNumber, IKrlNode statement, out ActiveMotion motion)
        {
            foreach (var activeMotion in this.activeMotionRecords.Values)
            {
                if ((activeMotion.Entry.StepNumber == stepNumber) &&
                    object.Equals(activeMotion.MotionEntry.Statement, statement))
                {
                    motion = activeMotion;
                    return true;
                }
            }

            motion = null;
            return false;
        }
    }
}
