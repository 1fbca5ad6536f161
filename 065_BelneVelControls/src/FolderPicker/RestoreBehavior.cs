/*
 * Lists three restore choices for the folder picker: Allways, WhenExists and Never.
 */
namespace BelneVel.Controls.FolderPicker
{
    public enum RestoreBehavior
    {
        Allways,
        WhenExists,
        Never
    }
}
