/*
 * Pairs a parameter variable with its ExtEnum kind in an external declaration.
 */
namespace BelneVel.Krl.CodeGeneration.KrlDataTypes
{
    public struct KrlExtParameter
    {
        public KrlVariableBaseClass Parameter { get; set; }
        public ExtEnum ParameterType { get; set; }
    }
}
