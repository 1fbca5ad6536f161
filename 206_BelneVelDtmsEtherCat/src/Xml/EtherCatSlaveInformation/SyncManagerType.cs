/*
 * Unknown is 0, MailboxIn and MailboxOut are 1 and 2, Inputs 3, Outputs 4, Parameter 5.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum SyncManagerType
    {
        Unknown,
        MailboxIn,
        MailboxOut,
        Inputs,
        Outputs,
        Parameter
    }
}
