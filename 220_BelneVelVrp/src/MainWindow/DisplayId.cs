/*
 * Names the display regions: main, left, menu and modal dialog.
 */
namespace BelneVel.Vrp.MainWindow
{
    public enum DisplayId
    {
        Main,
        Left,
        Menu,
        ModalDialog
    }
}
