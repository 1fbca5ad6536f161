/*
 * Exception that carries the conflicting signals and can list their display names up to a limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Text;
namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    [Serializable]
    internal class SignalConflictsException
      : Exception
    {
        private readonly IList<Signal> conflicts;

        internal SignalConflictsException(IList<Signal> conflicts)
        {
            this.conflicts = conflicts;
        }

        public string GetFormattedConflictSignals(int suppressAfter)
        {
            StringBuilder sb = new StringBuilder();
            var index = 0;
            // Keeps the first suppressAfter signals in list order and then sorts them by display
            // name; a limit of 2 on C, A, B gives A, C.
            foreach (var signal in (conflicts.TakeWhile(x => ++index <= suppressAfter).OrderBy(x => x.DisplayName)))
            {
                sb.AppendLine(signal.DisplayName);
            }
            // An ellipsis line shows that more signals exist than were listed.
            if (conflicts.Count > suppressAfter)
            {
                sb.AppendLine("...");
            }
            return sb.ToString();
        }
    }
}
