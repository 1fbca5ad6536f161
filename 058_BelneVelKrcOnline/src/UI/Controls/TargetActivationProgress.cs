/*
 * A Windows Forms user control that shows a header, an info text, a status picture, a progress
 * message and a progress bar for an activation task. The text and progress properties read and
 * write the child controls directly, while WorkflowActivationState swaps the status picture and,
 * for a problem, recolors the bar. The constructor must build the child controls through
 * InitializeComponent before any property is used, since every accessor relies on those fields. A
 * change of the control's BackColor is copied to both text boxes so they match the surrounding
 * area.
 */
namespace BelneVel.KrcOnline.UI.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using BelneVel.KrcOnline.UI.Properties;

    using Syncfusion.Windows.Forms.Tools;

    public class TargetActivationProgress : UserControl
    {
        #region Fields

        /// <summary>
        /// Holds the enum's default value until first set; because the setter ignores a value equal
        /// to the current one, assigning that default leaves the picture chosen in
        /// InitializeComponent in place.
        /// </summary>
        WorkflowActivationState wfActivationState;

        #endregion

        #region Constructors and Destructors

        public TargetActivationProgress()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Header of this tooltip.
        /// </summary>
        /// <value>Header.</value>
        /// <remarks>The Header of the tooltip is used as the title of the popup form.</remarks>
        public string Header
        {
            get
            {
                return this.gradientLabelHeader.Text;
            }

            set
            {
                this.gradientLabelHeader.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the Info-Text of this tooltip.
        /// </summary>
        /// <value>Info-Text.</value>
        /// <remarks>The Info-Text of the tooltip is shown below the header.</remarks>
        public string Info
        {
            get
            {
                return this.textBoxInfo.Text;
            }

            set
            {
                this.textBoxInfo.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the progress value of this tooltip.
        /// </summary>
        /// <value>Progress.</value>
        /// <remarks>The value of progress indicates progress of e.g. activating a workflow.</remarks>
        public int Progress
        {
            get
            {
                return this.progressBarAdv.Value;
            }

            set
            {
                this.progressBarAdv.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets the ProgressMessage of this tooltip.
        /// </summary>
        /// <value>ProgressMessage (e.g. "Activating workflow ..").</value>
        /// <remarks>The progressMessage of the tooltip is used to inform the user about the progress of that task.</remarks>
        public string ProgressMessage
        {
            get
            {
                return this.progressMessage.Text;
            }

            set
            {
                this.progressMessage.Text = value;
            }
        }

        public WorkflowActivationState WorkflowActivationState
        {
            get
            {
                return this.wfActivationState;
            }

            set
            {
                // Skips the image and color updates when the same state is assigned again.
                if (this.wfActivationState != value)
                {
                    this.wfActivationState = value;
                    switch (this.wfActivationState)
                    {
                        // Only this case changes the tube colors; the other cases set just the
                        // image and leave the tube colors as they are.
                        case WorkflowActivationState.Problem:
                            this.pictureBoxActivationState.Image = Resources.DialogRobProblem;
                            this.progressBarAdv.TubeStartColor = Color.Red;
                            this.progressBarAdv.TubeEndColor = Color.DarkRed;
                            break;
                        case WorkflowActivationState.Progress:
                            this.pictureBoxActivationState.Image = Resources.DialogRobProgress;
                            break;
                        case WorkflowActivationState.Rollback:
                            this.pictureBoxActivationState.Image = Resources.DialogRobOldProgram;
                            break;
                        case WorkflowActivationState.Activated:
                            this.pictureBoxActivationState.Image = Resources.DialogRobOK;
                            break;
                        // Any state not listed above shows the same image as Progress.
                        default:
                            this.pictureBoxActivationState.Image = Resources.DialogRobProgress;
                            break;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>A target activation progress background color changed handler.</summary>
        /// <remarks>
        /// The <c>BackColor</c> is passed on to the text boxes.
        /// </remarks>
        /// <param name="sender">
        /// Source of the event.
        /// </param>
        /// <param name="e">
        /// Event information.
        /// </param>
        private void TargetActivationProgress_BackColorChanged(object sender, System.EventArgs e)
        {
            // The handler is attached at the end of InitializeComponent, after the initial
            // BackColor is set, so it runs only on later changes; the text boxes start with the
            // same Gainsboro color set there directly.
            this.progressMessage.BackColor = this.BackColor;
            this.textBoxInfo.BackColor = this.BackColor;
        }

        #endregion

        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, not during finalization; the
            // base call then disposes the control itself and its children.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// BeginInit and SuspendLayout batch the setup, so the matching EndInit, ResumeLayout and
        /// PerformLayout calls at the end must stay paired with them. The sample texts given to the
        /// header and text boxes are replaced whenever the matching properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBarAdv = new Syncfusion.Windows.Forms.Tools.ProgressBarAdv();
            this.gradientLabelHeader = new Syncfusion.Windows.Forms.Tools.GradientLabel();
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.pictureBoxActivationState = new System.Windows.Forms.PictureBox();
            this.progressMessage = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarAdv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActivationState)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBarAdv
            // 
            this.progressBarAdv.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.progressBarAdv.BackGradientEndColor = System.Drawing.Color.White;
            this.progressBarAdv.BackGradientStartColor = System.Drawing.Color.LightGray;
            this.progressBarAdv.BackgroundStyle = Syncfusion.Windows.Forms.Tools.ProgressBarBackgroundStyles.Tube;
            this.progressBarAdv.BackMultipleColors = new System.Drawing.Color[0];
            this.progressBarAdv.BackSegments = false;
            this.progressBarAdv.BackTubeEndColor = System.Drawing.Color.White;
            this.progressBarAdv.BackTubeStartColor = System.Drawing.Color.LightGray;
            this.progressBarAdv.BorderColor = System.Drawing.Color.Black;
            this.progressBarAdv.BorderSingle = System.Windows.Forms.ButtonBorderStyle.Dotted;
            this.progressBarAdv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.progressBarAdv.CustomText = null;
            this.progressBarAdv.CustomWaitingRender = false;
            this.progressBarAdv.FontColor = System.Drawing.Color.White;
            this.progressBarAdv.ForegroundImage = null;
            this.progressBarAdv.GradientEndColor = System.Drawing.Color.Lime;
            this.progressBarAdv.GradientStartColor = System.Drawing.Color.Red;
            this.progressBarAdv.Location = new System.Drawing.Point(62, 87);
            this.progressBarAdv.MultipleColors = new System.Drawing.Color[0];
            this.progressBarAdv.Name = "progressBarAdv";
            this.progressBarAdv.ProgressStyle = Syncfusion.Windows.Forms.Tools.ProgressBarStyles.WaitingGradient;
            this.progressBarAdv.SegmentWidth = 2;
            this.progressBarAdv.Size = new System.Drawing.Size(169, 14);
            this.progressBarAdv.TabIndex = 10;
            this.progressBarAdv.Text = "progressBarAdv1";
            this.progressBarAdv.TextVisible = false;
            this.progressBarAdv.ThemesEnabled = true;
            this.progressBarAdv.TubeEndColor = System.Drawing.Color.DarkGreen;
            this.progressBarAdv.TubeStartColor = System.Drawing.Color.Lime;
            this.progressBarAdv.WaitingGradientWidth = 400;
            // 
            // gradientLabelHeader
            // 
            this.gradientLabelHeader.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.Gainsboro, System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(180)))), ((int)(((byte)(180))))));
            this.gradientLabelHeader.BorderSides = System.Windows.Forms.Border3DSide.Middle;
            this.gradientLabelHeader.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this.gradientLabelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientLabelHeader.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gradientLabelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))));
            this.gradientLabelHeader.Location = new System.Drawing.Point(0, 0);
            this.gradientLabelHeader.Name = "gradientLabelHeader";
            this.gradientLabelHeader.Size = new System.Drawing.Size(244, 15);
            this.gradientLabelHeader.TabIndex = 13;
            this.gradientLabelHeader.Text = "Krc MyKrc 0815-4711";
            this.gradientLabelHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.textBoxInfo.BackColor = System.Drawing.Color.Gainsboro;
            this.textBoxInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxInfo.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBoxInfo.Location = new System.Drawing.Point(65, 17);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.Size = new System.Drawing.Size(166, 42);
            this.textBoxInfo.TabIndex = 14;
            this.textBoxInfo.Text = "lkjsad asldja asdlkjdas l\r\nljkasdlkjasd lkj   kjjklj sdf sfffewr werwe ölkjö ip";
            // 
            // pictureBoxActivationState
            // 
            this.pictureBoxActivationState.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.pictureBoxActivationState.Image = global::BelneVel.KrcOnline.UI.Properties.Resources.DialogRobProblem;
            this.pictureBoxActivationState.Location = new System.Drawing.Point(8, 53);
            this.pictureBoxActivationState.Name = "pictureBoxActivationState";
            this.pictureBoxActivationState.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxActivationState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxActivationState.TabIndex = 9;
            this.pictureBoxActivationState.TabStop = false;
            // 
            // progressMessage
            // 
            this.progressMessage.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.progressMessage.BackColor = System.Drawing.Color.Gainsboro;
            this.progressMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.progressMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.progressMessage.Location = new System.Drawing.Point(62, 58);
            this.progressMessage.Multiline = true;
            this.progressMessage.Name = "progressMessage";
            this.progressMessage.ReadOnly = true;
            this.progressMessage.Size = new System.Drawing.Size(169, 26);
            this.progressMessage.TabIndex = 15;
            this.progressMessage.Text = "Activating tt   tttt                         ttttttttttttttttttt";
            // 
            // TargetActivationProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.progressMessage);
            this.Controls.Add(this.textBoxInfo);
            this.Controls.Add(this.gradientLabelHeader);
            this.Controls.Add(this.progressBarAdv);
            this.Controls.Add(this.pictureBoxActivationState);
            this.MaximumSize = new System.Drawing.Size(370, 120);
            this.MinimumSize = new System.Drawing.Size(190, 105);
            this.Name = "TargetActivationProgress";
            this.Size = new System.Drawing.Size(244, 105);
            this.BackColorChanged += new System.EventHandler(this.TargetActivationProgress_BackColorChanged);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarAdv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActivationState)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Fields

        IContainer components;

        PictureBox pictureBoxActivationState;

        /// <summary>
        /// Internal rather than private, so code elsewhere in the assembly can reach the bar
        /// directly.
        /// </summary>
        internal ProgressBarAdv progressBarAdv;

        private GradientLabel gradientLabelHeader;

        private TextBox textBoxInfo;

        private TextBox progressMessage;

        #endregion
    }
}
