namespace BelneVel.Dtms.Common
{
    using System;

    /// <summary>
    /// The FDT user levels, as flags so that a function can be offered to several levels.
    /// </summary>
    [Flags]
    public enum UserLevels
    {
        Observer = 0x01,
        Operator = 0x02,
        Maintenance = 0x04,
        PlanningEngineer = 0x08,
        RemoteAdvancedExpert = PlanningEngineer,
        AdvancedDiagnoser = Maintenance | PlanningEngineer,
        Service = Maintenance | PlanningEngineer,
        All = Observer | Operator | Maintenance | PlanningEngineer,
        AllLevels = All,
    }
}
