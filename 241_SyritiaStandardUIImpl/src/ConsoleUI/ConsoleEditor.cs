using Syritia.UIFramework.Implementation;

namespace Syritia.ConsoleUI
{
    /// <summary>
    /// An editor of the console user interface: no window, an entry of the open documents with its control,
    /// caption and status bar panels, which the components work with as with any editor.
    /// </summary>
    public class ConsoleEditor : EditorFrame
    {
        private bool visible;

        public ConsoleEditor(string documentType, object editorControl, Framework parent)
            : base(documentType, editorControl, parent)
        {
        }

        public override bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                this.visible = value;
            }
        }

        protected override void ShowCaption(string text)
        {
        }

        protected override void ShowFrame(bool activate)
        {
            this.visible = true;
        }

        protected override void RemoveFrame()
        {
            this.visible = false;
        }
    }
}
