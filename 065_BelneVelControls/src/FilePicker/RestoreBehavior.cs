/*
 * Lists three restore choices for the file picker: Allways, WhenExists and Never.
 */
namespace BelneVel.Controls.FilePicker
{
    public enum RestoreBehavior
    {
        Allways,
        WhenExists,
        Never
    }
}
