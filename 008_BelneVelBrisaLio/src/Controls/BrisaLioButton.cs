/*
 * Draws a Syncfusion ButtonAdv with one of three renderers chosen by Appearance, plus a border
 * picked from a table of drawing delegates keyed by border style. On each paint with visual styles
 * on and a renderer present, it paints the background and draws the border. It then uses the
 * border's reported width to shrink the area handed to the renderer, and adds the focus rectangle
 * last; otherwise the base class paints. The renderer is rebuilt whenever Appearance changes or
 * the base reports a button change. The delegate table is filled once in the constructor and only
 * read afterwards.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;

using BelneVel.BrisaLio.Controls;
using BelneVel.BrisaLio.Internal;

namespace BelneVel.BrisaLio.Controls
{
    internal class BrisaLioButton : Syncfusion.Windows.Forms.ButtonAdv
    {
        /// <summary>
        /// Width reported by the single-line border styles, which draw a one-pixel line around the
        /// client rectangle.
        /// </summary>
        private const int c_nDEFAULT_BORDER_WIDTH = 1;

        /// <summary>
        /// Maps each ButtonAdvBorderStyle to the DrawBorderEventHandler that draws it; filled by
        /// DrawBorderDelegateRoutine.
        /// </summary>
        private Hashtable		hashDelegates;
        private ButtonAppearance brisaLioAppearance;

        /// <summary>
        /// Null until SetRenderer first runs; while it is null, OnPaint falls back to base painting
        /// and DrawBorder returns 0.
        /// </summary>
        private BrisaLio.Internal.ButtonRenderer	renderer;

        /// <summary>
        /// The delegate table must exist before the first paint, since DrawBorder indexes it
        /// directly.
        /// </summary>
        public BrisaLioButton()
        {
            DrawBorderDelegateRoutine();
            this.ImageAlign = ContentAlignment.MiddleLeft;
            this.TextAlign = ContentAlignment.MiddleCenter;
        }

        public ButtonAppearance Appearance
        {
            get { return brisaLioAppearance; }
            set
            {
                // The renderer == null test lets the first assignment build a renderer even when
                // the value equals the field's default.
                if (brisaLioAppearance != value || renderer == null)
                {
                    brisaLioAppearance = value;
                    SetRenderer();
                    // Refresh repaints with the new renderer at once; OnButtonChanged then
                    // rebuilds the renderer again through the override below.
                    this.Refresh();
                    OnButtonChanged(EventArgs.Empty);
                }
            }
        }

        protected override void OnButtonChanged(EventArgs e)
        {
            // Recreates the renderer before the base handles the change, so any repaint the base
            // triggers uses a freshly built renderer.
            SetRenderer();
            base.OnButtonChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (UseVisualStyle && renderer != null)
            {
                this.OnPaintBackground(e);

                // The border thickness sets how far the renderer is inset. With a solid border
                // (width 1) on a 100x30 client area, the renderer gets bounds (1, 1, 98, 28); with
                // no border it gets the whole area.
                int thickness = this.DrawBorder(e);

                Rectangle rectClient = ClientRectangle;
                renderer.SetBounds(new Rectangle(rectClient.X + thickness, rectClient.Y + thickness, rectClient.Width - (thickness * 2), rectClient.Height - (thickness * 2)));

                renderer.Render(e.Graphics);

                // Drawn last so the focus rectangle sits on top of the renderer's output.
                DrawFocus(e.Graphics);
            }
            else
            {
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Draws a border into rectClient and returns its width in pixels, which OnPaint subtracts
        /// from every side.
        /// </summary>
        private delegate int DrawBorderEventHandler(Graphics g, Rectangle rectClient);

        private static int DrawBumpBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.Bump);
            // 3D styles report the system's 3D border width instead of a fixed value.
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawDashedBorder(Graphics g, Rectangle rectClient)
        {
            Color clr = GetBorderColor();
            ControlPaint.DrawBorder(g, rectClient, clr, ButtonBorderStyle.Dashed);
            return c_nDEFAULT_BORDER_WIDTH;
        }

        private static int DrawDottedBorder(Graphics g, Rectangle rectClient)
        {
            Color clr = GetBorderColor();
            ControlPaint.DrawBorder(g, rectClient, clr, ButtonBorderStyle.Dotted);
            return c_nDEFAULT_BORDER_WIDTH;
        }

        private static int DrawEtchedBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.Etched);
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawFlatBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.Flat);
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawInsetBorder(Graphics g, Rectangle rectClient)
        {
            Color clr = GetBorderColor();
            ControlPaint.DrawBorder(g, rectClient, clr, ButtonBorderStyle.Inset);
            return c_nDEFAULT_BORDER_WIDTH;
        }

        /// <summary>
        /// Used for None and Custom, so the renderer covers the full client area.
        /// </summary>
        private static int DrawNoBorder(Graphics g, Rectangle rectClient)
        {
            return 0;
        }

        private static int DrawOutsetBorder(Graphics g, Rectangle rectClient)
        {
            Color clr = GetBorderColor();
            ControlPaint.DrawBorder(g, rectClient, clr, ButtonBorderStyle.Outset);
            return c_nDEFAULT_BORDER_WIDTH;
        }

        private static int DrawRaisedBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.Raised);
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawRaisedInnerBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.RaisedInner);
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawRaisedOuterBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.RaisedOuter);
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawSolidBorder(Graphics g, Rectangle rectClient)
        {
            Color clr = GetBorderColor();
            ControlPaint.DrawBorder(g, rectClient, clr, ButtonBorderStyle.Solid);
            return c_nDEFAULT_BORDER_WIDTH;
        }

        private static int DrawSunkenBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.Sunken);
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawSunkenInnerBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.SunkenInner);
            return SystemInformation.Border3DSize.Width;
        }

        private static int DrawSunkenOuterBorder(Graphics g, Rectangle rectClient)
        {
            ControlPaint.DrawBorder3D(g, rectClient, Border3DStyle.SunkenOuter);
            // Reports a fixed width of 2 rather than the system 3D border width used by the other
            // 3D styles.
            return 2;
        }

        private static Color GetBorderColor()
        {
            // Only the single-line styles (dashed, dotted, solid, inset, outset) take this color;
            // the 3D styles use ControlPaint's own shading.
            return ButtonOfficeXPColors.BorderColor;
        }

        private int DrawBorder(PaintEventArgs e)
        {
            if (renderer == null)
                return 0;

            // The border is drawn around the client rectangle, so a partial repaint still places
            // it at the edges of the button.
            return (hashDelegates[BorderStyleAdv] as DrawBorderEventHandler)(e.Graphics, ClientRectangle);
        }

        /// <summary>
        /// Hashtable.Add throws on a key already present, so this must run once per instance; the
        /// constructor is its only caller.
        /// </summary>
        private void DrawBorderDelegateRoutine()
        {
            if (hashDelegates == null)
            {
                hashDelegates = new Hashtable();
            }

            // Custom has no drawing of its own here and is treated like None.
            hashDelegates.Add(ButtonAdvBorderStyle.Custom, new DrawBorderEventHandler(DrawNoBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.None, new DrawBorderEventHandler(DrawNoBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Dashed, new DrawBorderEventHandler(DrawDashedBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Dotted, new DrawBorderEventHandler(DrawDottedBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Solid, new DrawBorderEventHandler(DrawSolidBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Inset, new DrawBorderEventHandler(DrawInsetBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Outset, new DrawBorderEventHandler(DrawOutsetBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Bump, new DrawBorderEventHandler(DrawBumpBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Etched, new DrawBorderEventHandler(DrawEtchedBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Raised, new DrawBorderEventHandler(DrawRaisedBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.RaisedInner, new DrawBorderEventHandler(DrawRaisedInnerBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.RaisedOuter, new DrawBorderEventHandler(DrawRaisedOuterBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Sunken, new DrawBorderEventHandler(DrawSunkenBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.SunkenInner, new DrawBorderEventHandler(DrawSunkenInnerBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.SunkenOuter, new DrawBorderEventHandler(DrawSunkenOuterBorder));
            hashDelegates.Add(ButtonAdvBorderStyle.Flat, new DrawBorderEventHandler(DrawFlatBorder));
        }

        private void DrawFocus(Graphics g)
        {
            // Shown only when the button has focus and KeepFocusRectangle is set. The rectangle is
            // inset 4 pixels, so a 100x30 client area gives a 92x22 outline at (4, 4).
            if (KeepFocusRectangle && this.Focused)
            {
                Rectangle rect = ClientRectangle;
                rect.Inflate(-4, -4);
                ControlPaint.DrawFocusRectangle(g, rect);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BrisaLioButton
            // 
            this.ResumeLayout(false);
        }

        private void SetRenderer()
        {
            // Each call builds a new renderer bound to this button; Engineering and any value
            // without its own case share the Engineering renderer.
            switch (Appearance)
            {
                case ButtonAppearance.WindowsXP:
                    renderer = new WindowsXPButtonRenderer(this);
                    break;

                case ButtonAppearance.OfficeXP:
                    renderer = new OfficeXPButtonRenderer(this);
                    break;

                case ButtonAppearance.Engineering:
                default:
                    renderer = new EngineeringButtonRenderer(this);
                    break;
            }
        }
    }
}
