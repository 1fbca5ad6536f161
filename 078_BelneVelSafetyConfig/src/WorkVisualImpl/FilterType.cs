/*
 * Three filter kinds: import, export and bus-configuration export, with explicit values.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl
{
    public enum FilterType
    {
        Import = 0,
        Export = 1,
        BusConfigExport = 2
    }
}
