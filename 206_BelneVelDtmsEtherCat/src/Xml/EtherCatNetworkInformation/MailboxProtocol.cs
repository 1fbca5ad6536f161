/*
 * Mailbox protocol kinds; Unknown comes first, so it is value 0 and the default of unset fields.
 */
namespace BelneVel.Dtms.EtherCat.Xml.EtherCatNetworkInformation
{
    internal enum MailboxProtocol
    {
        Unknown,
        CanOpen,
        FileTransfer,
        Ads,
        Ethernet,
        ServoDrive,
        VendorSpecific
    }
}
