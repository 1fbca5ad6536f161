/*
 * Selection states for the IP address control: None, the default value, or All.
 */
namespace BelneVel.KrcOnline.UI.Controls.IPAddressControl
{
    internal enum Selection
    {
        None,
        All
    }
}
