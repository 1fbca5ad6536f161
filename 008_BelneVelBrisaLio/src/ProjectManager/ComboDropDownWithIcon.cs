namespace BelneVel.BrisaLio.ProjectManager
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Syncfusion.Windows.Forms.Tools;

    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// This class is used to draw icons within my ComboBox.
    /// </summary>
    public class ComboDropDownWithIcon : ComboDropDown
    {
        /// <summary>
        /// This one value is the icon's left gap, the gap after the icon, and the text box top.
        /// </summary>
        private const int contentXOffset = 2;

        private IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboDropDownWithIcon"/> class.
        /// </summary>
        public ComboDropDownWithIcon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the image for my Combobox.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public Image Image { get; private set; }

        /// <summary>
        /// Gets the text of the Combobox.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public new string Text
        {
            // Hides the base setter, so through this type text is set only with SetTextAndImage,
            // which keeps text and icon together.
            get { return base.Text; }
        }

        private int ImageRight
        {
            get
            {
                if (this.Image == null)
                {
                    return 0;
                }

                // For example, a 16-pixel icon gives 18, putting the text box at X = 2 + 18 + 1 =
                // 21. With no icon the X is 3.
                return this.Image.Width + contentXOffset;
            }
        }

        public void SetTextAndImage(string text, Image icon)
        {
            try
            {
                this.Image = icon;
                base.Text = text;
                // Requests layout so UpdateEditPortionBounds moves the text box to the new
                // ImageRight.
                this.SetNeedLayout(true);
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown. Image may already be replaced if setting the
                // text failed.
                DebugLogger.WriteError(e);
            }
        }

        /// <summary>
        /// <see cref="Control.OnPaint"/>
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                // The base paints first so the icon is drawn over it, at (2, 1) and at its own
                // size.
                base.OnPaint(e);

                if (this.Image != null)
                {
                    e.Graphics.DrawImage(this.Image, new Rectangle(contentXOffset, 1, this.Image.Width, this.Image.Height));
                }
            }
            catch (Exception e1)
            {
                DebugLogger.WriteError(e1);
            }
        }

        /// <summary>
        /// Updates the position and size of the edit control (text box portion of the combo box).
        /// </summary>
        /// <param name="textAreaHeight">Height of the text area.</param>
        protected override void UpdateEditPortionBounds(int textAreaHeight)
        {
            try
            {
                this.SuspendLayout();

                // The width does not depend on ImageRight. For example, a Width of 200 gives 154.
                this.TextBox.Bounds = new Rectangle(contentXOffset + this.ImageRight + 1, contentXOffset, this.Width - 46, textAreaHeight);
                this.TextBox.Visible = true;
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
            finally
            { 
                // This runs even after an exception, so SuspendLayout is always balanced.
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
