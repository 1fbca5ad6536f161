/*
 * Two directions for the IP address control; Forward is zero, so it is the default value.
 */
namespace BelneVel.KrcOnline.UI.Controls.IPAddressControl
{
    internal enum Direction
    {
        Forward,
        Reverse
    }
}
