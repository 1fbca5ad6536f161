/*
 * Tells a plain variable, a whole array and one array element apart.
 */
namespace BelneVel.Krl2.DataModel
{
    internal enum VariableKind
    {
        Variable = 0,
        Array = 1,
        ArrayMember = 2
    }
}
