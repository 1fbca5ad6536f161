/*
 * Lists host environments; OPERATOR is an alias with WorkVisual's value 2.
 */
namespace BelneVel.MadaConfig
{
    public enum CurrentEnvironment
    {
        Unknown = 1,
        WorkVisual = 2,
        SmartHMI = 3,
        CatalogEditor = 4,
        OPERATOR = WorkVisual,
    }
}
