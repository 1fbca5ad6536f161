/*
 * Contract for a parsed PTP_SPLINE block: it gives the list of spline elements as Entries and the
 * closing ENDSPLINE statement as EndSpline, and it also acts as a statement, a statement holder
 * and a commented item spanning lines.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A PTP_SPLINE ... ENDSPLINE block.
    /// </summary>
    public interface IKrlPtpSplineBlock : IAssignmentHolder, IKrlStatement, IStatementHolder, ICommentedItem, ISpanLines
    {
        IReadOnlyList<IKrlSplineElement> Entries { get; }

        IKrlEndSpline EndSpline { get; }
    }
}
