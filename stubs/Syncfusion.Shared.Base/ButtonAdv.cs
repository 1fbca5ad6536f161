// Stand-in for the Syncfusion WinForms base library (commercial, not served here): only the members this code calls.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
    /// <summary>
    /// Every property here only stores its value and the control keeps the plain Button drawing,
    /// whereas the real ButtonAdv paints itself from settings such as its border style and visual
    /// style.
    /// </summary>
    public class ButtonAdv : Button
    {
        public ButtonAdvState State { get; set; } = ButtonAdvState.Normal;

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

    /// <summary>
    /// The state flags of a button (normal, pressed, under the mouse, checked), combined with
    /// | and &amp;. Flags of another flags enum given with the same bit values (e.g. a renderer's
    /// own normal = 1, clicked = 2, inverted = 4) convert to these.
    /// </summary>
    [System.Serializable]
    public struct ButtonAdvState : System.IEquatable<ButtonAdvState>
    {
        public static readonly ButtonAdvState Normal = new ButtonAdvState(1);
        public static readonly ButtonAdvState Pressed = new ButtonAdvState(2);
        public static readonly ButtonAdvState MouseOver = new ButtonAdvState(4);
        public static readonly ButtonAdvState Checked = new ButtonAdvState(8);

        private readonly int value;

        private ButtonAdvState(int value)
        {
            this.value = value;
        }

        public static implicit operator ButtonAdvState(System.Enum flags) => new ButtonAdvState(System.Convert.ToInt32(flags));

        public static ButtonAdvState operator |(ButtonAdvState left, ButtonAdvState right) => new ButtonAdvState(left.value | right.value);

        public static ButtonAdvState operator &(ButtonAdvState left, ButtonAdvState right) => new ButtonAdvState(left.value & right.value);

        public static ButtonAdvState operator ~(ButtonAdvState state) => new ButtonAdvState(~state.value);

        public static bool operator ==(ButtonAdvState left, ButtonAdvState right) => left.value == right.value;

        public static bool operator !=(ButtonAdvState left, ButtonAdvState right) => left.value != right.value;

        public bool Equals(ButtonAdvState other) => this.value == other.value;

        public override bool Equals(object obj) => obj is ButtonAdvState other && this.Equals(other);

        public override int GetHashCode() => this.value;

        public override string ToString() => this.value.ToString(System.Globalization.CultureInfo.InvariantCulture);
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
