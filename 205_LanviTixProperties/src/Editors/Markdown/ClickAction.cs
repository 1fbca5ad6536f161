/*
 * Lists the responses to a click in Markdown content: none, opening a browser, or displaying with
 * a relative path or in full.
 */
namespace LanviTix.Properties.Editors.Markdown
{
    public enum ClickAction
    {
        None,
        OpenBrowser,
        DisplayWithRelativePath,
        DisplayAll
    }
}
