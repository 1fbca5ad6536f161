/*
 * Flags for the two module parts; Src | Dat gives 3 and marks both.
 */
using System;

namespace BelneVel.CodeGeneration.KrlSignalManager
{
    [Flags]
    internal enum ModuleParts
    {
        Src = 1,
        Dat = 2
    }
}
