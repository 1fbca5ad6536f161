/*
 * Option kinds with bit values, where FullOption is ProjectOption | CatalogOption, which equals 3.
 */
namespace BelneVel.SignalConnection.Common.KrcSpecific
{
    public enum ProConOSOptionType
    {
        None = 0,
        ProjectOption = 1,
        CatalogOption = 2,
        FullOption = CatalogOption | ProjectOption,
        LtdOption = 4,
    }
}
