/*
 * ExportTypeFilters is a flags enumeration, so All is 3, combining Machines (1) and Tools (2);
 * ExporterState lists the export wizard's states inside the assembly.
 */
using System;

namespace BelneVel.MadaConfiguration.WorkVisual.KinematicsExport
{
    [Flags]
    public enum ExportTypeFilters
    {
        Machines = 1,
        Tools = 2,
        All = Machines | Tools
    }

    enum ExporterState
    {
        StartPage,
        SelectElements,
        Finished,
        SelectExportPath,
        SelectControllers
    }
}
