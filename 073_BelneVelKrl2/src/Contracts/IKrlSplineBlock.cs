/*
 * Spline block statement that spans lines. It holds a read-only list of spline elements, its end
 * node and settable blending parameters, and also acts as an assignment and statement holder.
 */
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlSplineBlock : IAssignmentHolder, IKrlStatement, IStatementHolder, ICommentedItem, ISpanLines
    {
        IReadOnlyList<IKrlSplineElement> Entries { get; }

        IKrlEndSpline EndSpline { get; }

        BlendingParameters BlendingParameter { get; set; }
    }
}
