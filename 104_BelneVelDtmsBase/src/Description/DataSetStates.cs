/*
 * Byte-sized states of a data set, from Unknown (0) to AllDataLoaded (4).
 */
namespace BelneVel.Dtms.Base.Description
{
    public enum DataSetStates : byte
    {
        Unknown = 0,
        Default = 1,
        ValidModified = 2,
        InvalidModified = 3,
        AllDataLoaded = 4,
    }
}
