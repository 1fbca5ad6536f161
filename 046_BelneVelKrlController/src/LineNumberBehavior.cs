/*
 * OverAll and FromKrlController alias the first two members, so only two distinct values exist.
 */
namespace BelneVel.KrlController
{
    public enum LineNumberBehavior
    {
        IncludeModuleAttributes,
        ExcludeModuleAttributes,

        OverAll = IncludeModuleAttributes,
        FromKrlController = ExcludeModuleAttributes,
    }
}
