/*
 * Rollback steps as cumulative flags, where each value contains all earlier bits, so
 * ExecuteFileManipulations is 15 (1|2|4|8).
 */
using System;

namespace BelneVel.AtomsServices.OptionHandling 
{
    [Flags]
    public enum OptionRollbackActions
    {
        RemoveOption = 1,

        RemoveExternalFiles = RemoveOption | 2,

        RestoreDeletedFiles = RemoveExternalFiles | 4,

        ExecuteFileManipulations = RestoreDeletedFiles | 8
    }
}
