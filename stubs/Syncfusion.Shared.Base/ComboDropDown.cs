// Stand-in for the Syncfusion WinForms base library (commercial, not served here): only the members this code calls.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public enum PopupCloseType
    {
        Done, Canceled, Deactivated
    }

    public class PopupControlContainer : Panel
    {
        public Control PopupHost { get; } = new Panel();

        public bool IsShowing() => this.PopupHost.Visible;

        /// <summary>
        /// The close type is ignored here and the popup host is only hidden, whereas the real
        /// PopupControlContainer passes the close type on to its close-up handlers.
        /// </summary>
        public void HidePopup(PopupCloseType closeType) => this.PopupHost.Visible = false;
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    public class ComboDropDown : Control
    {
        public ComboDropDown()
        {
            this.Controls.Add(this.TextBox);
            this.Controls.Add(this.DropDownButton);
        }

        public TextBox TextBox { get; } = new TextBox();

        public Button DropDownButton { get; } = new Button();

        public PopupControlContainer PopupContainer { get; } = new PopupControlContainer();

        public Control PopupControl { get; set; }

        public int DropDownWidth { get; set; }

        public bool SuppressDropDownEvent { get; set; }

        protected void SetNeedLayout(bool needLayout)
        {
            if (needLayout)
            {
                this.UpdateEditPortionBounds(this.Height);
            }
        }

        protected virtual void UpdateEditPortionBounds(int textAreaHeight)
        {
            // The text box here spans the full width and the drop-down button is given no bounds,
            // whereas the real ComboDropDown keeps room for its drop-down button beside the edit
            // portion.
            this.TextBox.Bounds = new System.Drawing.Rectangle(0, 0, this.Width, textAreaHeight);
        }
    }

    public class GradientPanel : Panel
    {
        public System.Drawing.Color BorderColor { get; set; }

        private Syncfusion.Drawing.BrushInfo backgroundColor;

        public Syncfusion.Drawing.BrushInfo BackgroundColor
        {
            get => this.backgroundColor;
            set
            {
                this.backgroundColor = value;
                if (value != null)
                {
                    this.BackColor = value.BackColor;
                }
            }
        }

        public Border3DStyle Border3DStyle { get; set; }

        public Border3DSide BorderSides { get; set; }

        public ButtonBorderStyle BorderSingle { get; set; }

        public bool ThemesEnabled { get; set; }
    }
}
