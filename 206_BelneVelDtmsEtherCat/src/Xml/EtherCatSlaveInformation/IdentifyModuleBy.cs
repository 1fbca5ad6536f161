/*
 * Module identification modes; Unknown is 0 and the default, ModuleIdent is 1.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum IdentifyModuleBy
    {
        Unknown,
        ModuleIdent
    }
}
