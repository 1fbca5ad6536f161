using System.Collections.Generic;

namespace BelneVel.Editors.Common.CodeCompletion
{
    /// <summary>
    /// Counts, per completion entry, how often it was shown and how often it was chosen; an entry's
    /// priority is the share of showings in which it was chosen, so often chosen entries are
    /// preselected. Kept for the running program.
    /// </summary>
    public static class CodeCompletionDataUsageCache
    {
        /// <summary>
        /// Entries chosen fewer times than this weigh a fifth.
        /// </summary>
        private const int MinUsesForFullPriority = 2;

        private static readonly object SyncRoot = new object();

        private static readonly Dictionary<string, Usage> Usages = new Dictionary<string, Usage>();

        /// <summary>
        /// The priority of the entry (0 for an entry never chosen); countShowing counts this as one
        /// more showing of the entry.
        /// </summary>
        public static double GetPriority(string usageName, bool countShowing)
        {
            if (usageName == null)
            {
                return 0;
            }

            lock (SyncRoot)
            {
                Usage usage;
                if (!Usages.TryGetValue(usageName, out usage))
                {
                    return 0;
                }

                double priority = (double)usage.Uses / usage.ShowCount;
                if (usage.Uses < MinUsesForFullPriority)
                {
                    priority *= 0.2;
                }

                if (countShowing)
                {
                    usage.ShowCount++;
                }

                return priority;
            }
        }

        /// <summary>
        /// Counts one choice of the entry.
        /// </summary>
        public static void IncrementUsage(string usageName)
        {
            if (usageName == null)
            {
                return;
            }

            lock (SyncRoot)
            {
                Usage usage;
                if (!Usages.TryGetValue(usageName, out usage))
                {
                    usage = new Usage { ShowCount = 2 };
                    Usages.Add(usageName, usage);
                }

                usage.Uses++;
            }
        }

        private sealed class Usage
        {
            public int Uses { get; set; }

            public int ShowCount { get; set; }
        }
    }
}
