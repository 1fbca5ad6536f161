// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System.Windows.Automation.Peers;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>The editor's UI automation peer.</summary>
    public class TextEditorAutomationPeer : FrameworkElementAutomationPeer
    {
        public TextEditorAutomationPeer(TextEditor owner)
            : base(owner)
        {
        }

        protected override AutomationControlType GetAutomationControlTypeCore() => AutomationControlType.Document;

        public override object GetPattern(PatternInterface patternInterface) => base.GetPattern(patternInterface);
    }
}
