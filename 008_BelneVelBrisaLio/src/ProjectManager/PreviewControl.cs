/*
 * Shows a read-only preview of one project: title, description, creation or activation date, last
 * change date and image. It is fed either ProjectProperties or a ProjectInfo. Each setter clears
 * the other source and calls UpdateUI, so at most one source is held at a time. UpdateUI prefers
 * valid project properties, then falls back to the project info with the placeholder image.
 * Otherwise it blanks every text and disables the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.BrisaLio.ProjectManager
{
    using BelneVel.Contracts;
    using BelneVel.BrisaLio.Properties;

    using Syncfusion.Windows.Forms.Tools;

    public class PreviewControl : UserControl
    {
        /// <summary>
        /// Shared by every instance. It has the same color as panelImageAndText's border, so the
        /// separator line matches the frame.
        /// </summary>
        private static readonly Pen PictureBorderLineColor = new Pen(Color.FromArgb(157, 185, 235));

        private ProjectInfo projectInfo;
        private ProjectProperties projectProperties;

        private IContainer components;
        private PictureBox pictureBoxPreview;
        private Label labelPreview;
        private Panel panelPreviewTexts;
        private TextBox textBoxDescription;
        private AutoLabel autoLabelChanged;
        private AutoLabel autoLabelCreated;
        private Panel panelTextBoxDescription;
        private AutoLabel autoLabelTitle;
        private GradientPanel panelImageAndText;

        public PreviewControl()
        {
            this.InitializeComponent();
            // Redraws the separator line at the top edge of the text panel each time that panel
            // paints.
            this.panelPreviewTexts.Paint += this.OnPanelPreviewTextsPaint;
        }

        public ProjectProperties ProjectProperties
        {
            get
            {
                return this.projectProperties;
            }

            set
            {
                this.projectProperties = value;
                // Clearing the other source keeps UpdateUI from falling back to stale project
                // info.
                this.projectInfo = null;
                this.UpdateUI();
            }
        }

        /// <summary>
        /// Reads and writes the picture box directly without calling UpdateUI, so the next UpdateUI
        /// overwrites whatever was set here.
        /// </summary>
        internal Image Picture
        { 
            get
            { 
                return this.pictureBoxPreview.Image;
            }
            set 
            { 
                this.pictureBoxPreview.Image = value;
            }
        }

        internal ProjectInfo ProjectInfo
        {
            set
            {
                this.projectInfo = value;
                // Clearing the properties lets UpdateUI reach the ProjectInfo branch, which it
                // takes only when ProjectProperties is null or invalid.
                this.projectProperties = null;
                this.UpdateUI();
            }
        }
        
        private void OnPanelPreviewTextsPaint(object sender, PaintEventArgs e)
        {
            // Draws a horizontal line at y 0, inset 5 pixels from each side. For example, a
            // 200-pixel-wide panel gets a line from x 5 to x 195.
            e.Graphics.DrawLine(
                PictureBorderLineColor,
                5,
                0,
                this.panelPreviewTexts.Width - 5,
                0);
        }

        private void UpdateUI()
        {
            this.SuspendLayout();

            // Properties that are set but not valid fall through. Their setter has already cleared
            // projectInfo, so this case ends in the empty, disabled branch.
            if (this.ProjectProperties != null && this.ProjectProperties.IsValid)
            {
                this.Enabled = true;

                this.textBoxDescription.Text = this.GetDescriptionText(this.ProjectProperties.Description);

                //// Creation date
                this.autoLabelCreated.Text = String.Format(
                    "{0} {1}", 
                    Resources.Created,
                    this.GetStringFromDateTime(this.ProjectProperties.CreationDate));

                //// last change date
                this.autoLabelChanged.Text = String.Format(
                    "{0} {1}",
                    Resources.Changed, 
                    this.GetStringFromDateTime(this.ProjectProperties.LastSaveTime));

                this.autoLabelTitle.Text = this.ProjectProperties.Title;

                this.pictureBoxPreview.Image = this.ProjectProperties.PreviewImage;
            }
            else
            {
                if (projectInfo != null)
                {
                    this.Enabled = true;

                    // Unlike the other date labels, the activation label uses
                    // Resources.ActivatedOn itself as the format string. That resource must hold a
                    // {0} placeholder for the date.
                    this.textBoxDescription.Text = this.GetDescriptionText(this.projectInfo.Description);

                    //// Activation date
                    this.autoLabelCreated.Text = string.Format(
                        Resources.ActivatedOn,
                        this.GetStringFromDateTime(this.projectInfo.ActivationDate));

                    //// last change date
                    this.autoLabelChanged.Text = string.Format(
                        "{0} {1}", 
                        Resources.Changed,
                        this.GetStringFromDateTime(this.projectInfo.ChangedDate));

                    this.autoLabelTitle.Text = projectInfo.Name;

                    // This branch always shows the placeholder image, whatever the project info
                    // holds.
                    this.pictureBoxPreview.Image = Resources.ImgNoPreview;
                }
                else
                {
                    // The chained assignment blanks all four texts at once.
                    this.textBoxDescription.Text = this.autoLabelChanged.Text =
                        this.autoLabelTitle.Text = this.autoLabelCreated.Text = string.Empty;

                    this.pictureBoxPreview.Image = Resources.ImgNoPreview;

                    // Disabling after clearing leaves an empty, inactive preview until a new
                    // source is set.
                    this.Enabled = false;
                }
            }

            //// update and invalidate layout!
            this.ResumeLayout(true);
        }

        private string GetDescriptionText(string descriptionHint)
        {
            //// set default description if empty, and replace key if found
            if (string.IsNullOrEmpty(descriptionHint))
            {
                return Resources.EmptyDescription;
            }

            // A stored value equal to this key, in any letter case, is replaced by its localized
            // text. Any other non-empty value is shown unchanged.
            if ("InitialProjectDescription".Equals(descriptionHint, StringComparison.OrdinalIgnoreCase))
            {
                return Resources.InitialProjectDescription;
            }

            return descriptionHint;
        }

        /// <summary>
        /// Returns object so String.Format can render either the '-' char or the date with its
        /// default formatting. For example, a CreationDate of DateTime.MinValue gives the Created
        /// text followed by a space and '-'.
        /// </summary>
        private object GetStringFromDateTime(DateTime dateTime)
        {
            if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
            {
                return '-';
            }

            return dateTime;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The picture box and the text panel sit inside panelImageAndText. The description box,
        /// through its own panel, and the three labels sit inside panelPreviewTexts.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PreviewControl));
            this.pictureBoxPreview = new PictureBox();
            this.labelPreview = new Label();
            this.panelPreviewTexts = new Panel();
            this.panelTextBoxDescription = new Panel();
            this.textBoxDescription = new TextBox();
            this.autoLabelChanged = new AutoLabel();
            this.autoLabelCreated = new AutoLabel();
            this.autoLabelTitle = new AutoLabel();
            this.panelImageAndText = new GradientPanel();
            ((ISupportInitialize)this.pictureBoxPreview).BeginInit();
            this.panelPreviewTexts.SuspendLayout();
            this.panelTextBoxDescription.SuspendLayout();
            ((ISupportInitialize)this.panelImageAndText).BeginInit();
            this.panelImageAndText.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxPreview
            // 
            this.pictureBoxPreview.BackColor = Color.White;
            resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
            this.pictureBoxPreview.Image = Resources.ImgNoPreview;
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.TabStop = false;
            // 
            // labelPreview
            // 
            resources.ApplyResources(this.labelPreview, "labelPreview");
            this.labelPreview.Name = "labelPreview";
            // 
            // panelPreviewTexts
            // 
            this.panelPreviewTexts.BackColor = Color.White;
            this.panelPreviewTexts.Controls.Add(this.panelTextBoxDescription);
            this.panelPreviewTexts.Controls.Add(this.autoLabelChanged);
            this.panelPreviewTexts.Controls.Add(this.autoLabelCreated);
            this.panelPreviewTexts.Controls.Add(this.autoLabelTitle);
            resources.ApplyResources(this.panelPreviewTexts, "panelPreviewTexts");
            this.panelPreviewTexts.ForeColor = SystemColors.ControlText;
            this.panelPreviewTexts.Name = "panelPreviewTexts";
            // 
            // panelTextBoxDescription
            // 
            this.panelTextBoxDescription.Controls.Add(this.textBoxDescription);
            resources.ApplyResources(this.panelTextBoxDescription, "panelTextBoxDescription");
            this.panelTextBoxDescription.Name = "panelTextBoxDescription";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.BackColor = Color.White;
            this.textBoxDescription.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            // 
            // autoLabelChanged
            // 
            resources.ApplyResources(this.autoLabelChanged, "autoLabelChanged");
            this.autoLabelChanged.Name = "autoLabelChanged";
            // 
            // autoLabelCreated
            // 
            resources.ApplyResources(this.autoLabelCreated, "autoLabelCreated");
            this.autoLabelCreated.Name = "autoLabelCreated";
            // 
            // autoLabelTitle
            // 
            resources.ApplyResources(this.autoLabelTitle, "autoLabelTitle");
            this.autoLabelTitle.Name = "autoLabelTitle";
            // 
            // panelImageAndText
            // 
            this.panelImageAndText.BorderColor = Color.FromArgb(157, 185, 235);
            this.panelImageAndText.BorderStyle = BorderStyle.FixedSingle;
            this.panelImageAndText.Controls.Add(this.panelPreviewTexts);
            this.panelImageAndText.Controls.Add(this.pictureBoxPreview);
            resources.ApplyResources(this.panelImageAndText, "panelImageAndText");
            this.panelImageAndText.Name = "panelImageAndText";
            // 
            // PreviewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(230, 230, 230);
            this.Controls.Add(this.panelImageAndText);
            this.Controls.Add(this.labelPreview);
            this.Name = "PreviewControl";
            ((ISupportInitialize)this.pictureBoxPreview).EndInit();
            this.panelPreviewTexts.ResumeLayout(false);
            this.panelPreviewTexts.PerformLayout();
            this.panelTextBoxDescription.ResumeLayout(false);
            this.panelTextBoxDescription.PerformLayout();
            ((ISupportInitialize)this.panelImageAndText).EndInit();
            this.panelImageAndText.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
