/*
 * KRL integer variable over Int32, with a selectable output style.
 */
using System;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public interface IKrlInteger : IKrlBaseTypeVariable<Int32>
    {
        OutputStyle OutputStyle { get; set; }
    }
}
