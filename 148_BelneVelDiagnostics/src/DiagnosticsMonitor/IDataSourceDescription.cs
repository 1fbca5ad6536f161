/*
 * Read-only description of a data source: names, group, description, minimum update rate, path and
 * its variable view models.
 */
using System.Collections.Generic;

namespace BelneVel.Diagnostics.DiagnosticsMonitor
{
    public interface IDataSourceDescription
    {
        string Name { get; }
        string Group { get; }
        string Description { get; }
        string DisplayName { get; }
        int MinUpdateRate { get; }
        string Path { get; }
        IEnumerable<VariableDiagnosticsViewModel> Variables { get; }
    }
}
