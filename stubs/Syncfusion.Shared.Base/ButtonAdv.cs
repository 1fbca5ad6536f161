// Stand-in for the Syncfusion WinForms base library (commercial, not served here): only the members this code calls.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    public class ButtonAdv : Button
    {
        public ButtonAdvState State { get; set; }

        public Tools.ButtonTypes ButtonType { get; set; }

        public ButtonAdvBorderStyle BorderStyleAdv { get; set; }

        public bool KeepFocusRectangle { get; set; }

        public bool UseVisualStyle { get; set; }

        public bool IsMouseDown { get; set; }

        public bool PushButton { get; set; }

        public bool ResetStateOnLostFocus { get; set; }

        protected virtual void OnButtonChanged(EventArgs e)
        {
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.OnButtonChanged(e);
        }
    }

    public enum ButtonAdvBorderStyle
    {
        Custom, None, Dashed, Dotted, Solid, Inset, Outset, Bump, Etched, Raised, RaisedInner, RaisedOuter,
        Sunken, SunkenInner, SunkenOuter, Flat, Office2007
    }

    public enum ButtonAdvState
    {
        Normal, Pressed, MouseOver, Checked
    }

    public static class ButtonOfficeXPColors
    {
        public static System.Drawing.Color BorderColor { get; set; } = System.Drawing.SystemColors.Highlight;
    }

    public enum VisualStyle
    {
        Default, Office2003
    }

    public class DrawParams
    {
        public bool Enabled { get; set; } = true;

        public System.Drawing.Color ControlBackColor { get; set; }
    }
}

namespace Syncfusion.Windows.Forms.Tools
{
    public enum ButtonTypes
    {
        Normal
    }
}
