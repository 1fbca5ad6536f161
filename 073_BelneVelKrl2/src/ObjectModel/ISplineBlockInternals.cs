/*
 * Internal hooks of a spline block: its statements and AddEntry.
 */
namespace BelneVel.Krl2.ObjectModel
{
    internal interface ISplineBlockInternals
    {
        SplineEntry AddEntry(SplineEntry entry);

        Interfaces.StatementList Statements { get; }
    }
}
