/*
 * Lists the file path provider kinds: Default and SimuAxes.
 */
namespace BelneVel.MadaConfig.CodeGeneration.Factories
{
    public enum FilePathProviderTypes
    {
        Default,
        SimuAxes
    }
}
