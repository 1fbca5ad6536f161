/*
 * Pairs a variable name with the Range of values it may take; a new entry starts at the full int
 * range, so it places no constraint, and a null name is rejected.
 */
using System.Diagnostics;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ControlFlow
{
    [DebuggerDisplay("{VariableName} : {Range.DisplayName}")]
    public class ExpressionRange
    {        
        public ExpressionRange(string variableName)
        {
            VariableName = variableName ?? throw new System.ArgumentNullException(nameof(variableName));
            Range = Range.FullRange;
        }
        
        public string VariableName { get; set; }

        public Range Range { get; set; }
    }
}
