using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlInterpreter.MotionExecution;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// Helper class used to synchronize the start of motions for robots executing cooperated motions.
    /// </summary>
    internal static class CoordinatedMotionStart
    {
        /// <summary>
        /// Keyed by sync id plus the sorted robot list; each entry collects the robots that have
        /// arrived so far for one cooperative motion.
        /// </summary>
        private static readonly Dictionary<string, List<MotionStartEntry>> StartEntries =
            new Dictionary<string, List<MotionStartEntry>>();

        private static readonly object SyncObj = new object();

        public static void AddMotionSyncMotion(IMotionSync motionSynchronization, Action startAction)
        {
            if (motionSynchronization == null)
            {
                throw new ArgumentNullException(nameof(motionSynchronization));
            }

            if (startAction == null)
            {
                throw new ArgumentNullException(nameof(startAction));
            }

            MotionStartEntry entry = new MotionStartEntry(motionSynchronization, startAction);
            bool startCoordinatedMotion;
            List<MotionStartEntry> entries;
            // Counting and removal happen under the lock so only one caller can see the group
            // complete and start it.
            lock (SyncObj)
            {
                if (!StartEntries.TryGetValue(entry.MotionSyncIdentifier, out entries))
                {
                    entries = new List<MotionStartEntry>(5);
                    StartEntries.Add(entry.MotionSyncIdentifier, entries);
                }

                entries.Add(entry);
                // The robot that completes the group triggers the start; earlier callers return
                // without their action having run yet.
                startCoordinatedMotion = entries.Count == entry.MotionSynchronization.Robots.Count;
                if (startCoordinatedMotion)
                {
                    // The group is removed before starting, so the same sync id can gather a fresh
                    // group afterwards.
                    StartEntries.Remove(entry.MotionSyncIdentifier);
                }
            }

            // Start actions run outside the lock, on the completing caller's thread, in arrival
            // order.
            if (startCoordinatedMotion)
            {
                foreach (MotionStartEntry startEntry in entries)
                {
                    startEntry.StartAction.Invoke();
                }
            }
        }
        
        /// <summary>
        /// Class that keeps track of a group of robots.
        /// </summary>
        private class MotionStartEntry
        {
            public MotionStartEntry(IMotionSync motionSynchronization, Action startAction)
            {
                MotionSynchronization = motionSynchronization;
                StartAction = startAction;
                MotionSyncIdentifier = CalculateMotionSyncIdentifier(motionSynchronization);
            }

            /// <summary>
            /// Gets the coordination identifier for this motion start entry consistent of the SyncId of the cooperated motion and the robots in the cooperated motion.
            /// </summary>
            public string MotionSyncIdentifier { get; }

            /// <summary>
            /// Gets the source of the motion synchronization.
            /// </summary>
            public IMotionSync MotionSynchronization { get; }

            public Action StartAction { get; }

            private static string CalculateMotionSyncIdentifier(IMotionSync motionSynchronization)
            {
                // Names are sorted so every robot in the group computes the same key whatever
                // order its list is in, e.g. "7 -> R1(a), R2(b)".
                string robots = string.Join(
                    ", ",
                    motionSynchronization.Robots.Select(r => r.RobotName + "(" + r.IpAddress + ")").OrderBy(i => i));

                return motionSynchronization.SyncId + " -> " + robots;
            }
        }
    }
}
