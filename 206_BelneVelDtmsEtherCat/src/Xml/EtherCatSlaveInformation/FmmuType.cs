/*
 * FmmuType values: Unknown at 0, then Inputs, Outputs and MailboxState at 1 to 3.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation
{
    internal enum FmmuType
    {
        Unknown,
        Inputs,
        Outputs,
        MailboxState
    }
}
