// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public enum DesiredPaneLocation
    {
        RightBottom,
        StackBelow,
        Document,
        RightOrBottom,
        BottomPane,
        Bottom,
        Left,
        Right,
        Floating,
        FloatingOnTop,
        BottomCenter,
        BottomDockOrDocumentTabGroup,
        BottomOfRightPane,
    }
}
