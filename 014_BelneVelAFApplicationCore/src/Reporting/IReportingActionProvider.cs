namespace BelneVel.AFApplicationCore.Reporting
{
using System.Collections.Generic;

/// <summary>
/// Supplies report actions. CanProvide decides whether the provider takes part in a report.
/// </summary>
public interface IReportingActionProvider
{
    /// <summary> Determines whether we can provide this one. </summary>
    /// <returns> true if we can provide, false if not. </returns>
    bool CanProvide();

    /// <summary> Creates report actions. </summary>
    /// <returns> An enumerator that allows foreach to be used to process provide in this collection. </returns>
    IEnumerable<IReportAction> Provide();
}
}
