// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using Northwoods.GoXam.Model;

namespace Northwoods.GoXam
{
    /// <summary>Copy and paste commands of a diagram.</summary>
    public class CommandHandler
    {
        public Diagram Diagram { get; set; }

        public virtual bool CanCopy()
        {
            return true;
        }

        public virtual bool CanPaste()
        {
            return true;
        }

        protected virtual void CopyToClipboard(IDataCollection coll)
        {
        }

        protected virtual IDataCollection PasteFromClipboard()
        {
            return null;
        }
    }
}
