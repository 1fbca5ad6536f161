// Stand-in for the Syncfusion WinForms edit control (commercial, not served here): only the members this code calls.
namespace Syncfusion.Windows.Forms.Edit.Enums
{
    public enum AutoIndentMode
    {
        None,
        Block,
        Smart,
    }

    /// <summary>
    /// What happens with a language of a name that is already known when a configuration is appended.
    /// </summary>
    public enum DuplicatesOptions
    {
        Replace,
    }

    public enum UnderlineStyle
    {
        Solid,
        Dot,
        Wave,
    }

    public enum UnderlineWeight
    {
        Thin,
        Bold,
    }

    public enum SaveChangesAction
    {
        Save,
        Cancel,
    }
}
