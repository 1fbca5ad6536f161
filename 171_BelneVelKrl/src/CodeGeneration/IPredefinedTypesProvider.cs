/*
 * Supplies a Module that holds the predefined types, through its single method.
 */
namespace BelneVel.Krl.CodeGeneration
{
    public interface IPredefinedTypesProvider
    {
        Module GetPredefinedTypes();
    }
}
