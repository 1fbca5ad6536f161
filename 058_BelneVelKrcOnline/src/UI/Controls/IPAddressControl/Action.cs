/*
 * Actions for the IP address control; None is zero, so default(Action) is None.
 */
namespace BelneVel.KrcOnline.UI.Controls.IPAddressControl
{
    internal enum Action
    {
        None = 0,
        Trim,
        Home,
        End
    }
}
