/*
 * Execution unit kinds; Unknown is 0 and the default, Primary is 1.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum ExecutionUnitType
    {
        Unknown,
        Primary
    }
}
