/*
 * Dialog frame that hosts a sequence of wizard steps. Each step adds a left and a right control to
 * two panels, plus a title and a text that are kept in parallel lists. AddWizardStep registers a
 * step and returns its index, ActivateWizardStep shows the title and text for an index, and
 * internal setters enable or disable the four buttons. Button clicks are not acted on here; they
 * are forwarded as the NextButtonClicked, PreviousButtonClicked, FinishButtonClicked and
 * CancelButtonClicked events, so whatever subscribes to them drives the navigation.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector.XmlWrapper;
using Syritia.Internal.Tci.UI;

namespace Syritia.Tci.UI.Controls
{
	/// <summary>
	/// Dieser Dialog stellt einen Wizard zu Verfügung, der alle Schritte
	/// initialisiert, die zum Auslesen benötigt werden.
	/// </summary>
	public class TciFdtImportWizardForm : System.Windows.Forms.Form
	{
        #region Event Handling
        private EventHandler<EventArgs> nextButtonClicked = null;
        public event EventHandler<EventArgs> NextButtonClicked
        {
            add
            {
                this.nextButtonClicked += value;
            }
            remove
            {
                this.nextButtonClicked -= value;
            }
        }
        
        private EventHandler<EventArgs> previousButtonClicked = null;
        public event EventHandler<EventArgs> PreviousButtonClicked
        {
            add
            {
                this.previousButtonClicked += value;
            }
            remove
            {
                this.previousButtonClicked -= value;
            }
        }

        private EventHandler<EventArgs> finishButtonClicked;
        public event EventHandler<EventArgs> FinishButtonClicked
        {
            add
            {
                this.finishButtonClicked += value;
            }
            remove
            {
                this.finishButtonClicked -= value;
            }
        }

		private EventHandler<EventArgs> cancelButtonClicked = null;
        public event EventHandler<EventArgs> CancelButtonClicked
        {
            add
            {
                this.cancelButtonClicked += value;
            }
            remove
            {
                this.cancelButtonClicked -= value;
            }
        }
        #endregion
        #region Member-Definitions
        /// <summary>
		/// Resource-Manager
		/// </summary>
		private System.Resources.ResourceManager resourceManager = null;
        /// <summary>
        /// Parallel lists indexed by step position: entry n belongs to the n-th step added. The
        /// capacity of 5 given in the constructor is only an initial size, and the lists grow
        /// beyond it.
        /// </summary>
        private readonly IList<string> descriptionTitles;
        private readonly IList<string> descriptionTexts;
        #endregion

        #region Ctor's
        public TciFdtImportWizardForm()
        {
            this.descriptionTitles = new List<string>(5);
            this.descriptionTexts = new List<string>(5);
            InitializeComponent();
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Both arguments are required. A null product name throws, while an empty one is accepted
        /// and shown as it is in vendorProductLabel.
        /// </summary>
        public void Initialize(ResourceManager resourceManager, string vendorProductName)
        {
            this.resourceManager = resourceManager;
            if (this.resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }
            if (vendorProductName == null)
            {
                throw new ArgumentNullException("vendorProductName");
            }
            this.vendorProductLabel.Text = vendorProductName;
        }
		#region Add & Activate Wizard-Steps
		/// <summary>
		/// The returned index is the right panel's child count minus one. It matches the position
		/// in the title and text lists only while that panel holds nothing but step controls. For
		/// example, the third step added returns 2.
		/// </summary>
		public int AddWizardStep (IAbstractWizardStep wizardStep)
		{
			if (wizardStep == null)
			{
				throw new ArgumentNullException("wizardStep");
			}

			leftPanel.Controls.Add (wizardStep.LeftControl);
			rightPanel.Controls.Add (wizardStep.RightControl);

            this.descriptionTitles.Add(wizardStep.DescriptionTitle);
            this.descriptionTexts.Add(wizardStep.DescriptionText);

			return rightPanel.Controls.Count-1;
		}

		/// <summary>
		/// This changes only the focus and the two description labels, not which step controls are
		/// shown. An index outside the registered steps makes the list indexer throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void ActivateWizardStep (int wizardStepIndex)
		{
			SuspendLayout ();

			leftPanel.Select ();
            rightPanel.Select();

            this.descriptionTitleLabel.Text = this.descriptionTitles[wizardStepIndex];
            this.descriptionTextLabel.Text = this.descriptionTexts[wizardStepIndex];

			ResumeLayout (true);
        }
		#endregion
		#endregion
		#region Events-Handler
		/// <summary>
		/// Each On method is virtual, so a derived form can override it. It raises its event with
		/// this form as sender and does nothing when there are no subscribers.
		/// </summary>
		protected virtual void OnNextButtonClicked()
		{
            if (this.nextButtonClicked!=null)
			{
                this.nextButtonClicked(this, new EventArgs());
			}
		}

        protected virtual void OnPreviousButtonClicked()
		{
            if (this.previousButtonClicked!=null)
			{
                this.previousButtonClicked(this, new EventArgs());
			}
		}

        protected virtual void OnFinishButtonClicked()
		{
            if (finishButtonClicked != null)
			{
                this.finishButtonClicked(this, new EventArgs());
			}
		}

        protected virtual void OnCancelButtonClicked()
		{
            if (this.cancelButtonClicked!=null)
			{
                this.cancelButtonClicked(this, new EventArgs());
			}
		}

        /// <summary>
        /// The four Click handlers only forward to the On methods, so the buttons themselves change
        /// no state in the form.
        /// </summary>
        private void nextStepButton_Click(object sender, EventArgs e)
		{
			OnNextButtonClicked();
		}

        private void perviousButton_Click(object sender, EventArgs e)
		{
			OnPreviousButtonClicked();
		}

        private void finishButton_Click(object sender, EventArgs e)
		{
			OnFinishButtonClicked();
		}

        private void chancelButton_Click(object sender, EventArgs e)
		{
			OnCancelButtonClicked();
		}
		#endregion
		#region Visual-Studio Designer
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
		#region Properties
		/// <summary>
		/// These properties are write-only: each sets Enabled on one button, and there is no getter
		/// to read the current state back.
		/// </summary>
		internal bool NextButtonEnabled
		{
			set { nextButton.Enabled = value; }
		}

		internal bool PreviousButtonEnable
		{
			set { previousButton.Enabled = value; }
		}

		internal bool ChancelButtonEnable
		{
			set { cancelButton.Enabled = value; }
		}

		internal bool FinishButtonEnable
		{
			set { finishButton.Enabled = value; }
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TciFdtImportWizardForm));
			this.previousButton = new System.Windows.Forms.Button();
			this.finishButton = new System.Windows.Forms.Button();
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.descriptionPanel = new System.Windows.Forms.Panel();
			this.descriptionTextLabel = new System.Windows.Forms.Label();
			this.descriptionTitleLabel = new System.Windows.Forms.Label();
			this.fdtProjectTreeImageList = new System.Windows.Forms.ImageList(this.components);
			this.rightPanel = new System.Windows.Forms.Panel();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.vendorProductLabel = new System.Windows.Forms.Label();
			this.descriptionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// previousButton
			// 
			resources.ApplyResources(this.previousButton, "previousButton");
			this.previousButton.Name = "previousButton";
			this.previousButton.UseVisualStyleBackColor = true;
			this.previousButton.Click += new System.EventHandler(this.perviousButton_Click);
			// 
			// finishButton
			// 
			resources.ApplyResources(this.finishButton, "finishButton");
			this.finishButton.Name = "finishButton";
			this.finishButton.UseVisualStyleBackColor = true;
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// nextButton
			// 
			resources.ApplyResources(this.nextButton, "nextButton");
			this.nextButton.Name = "nextButton";
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new System.EventHandler(this.nextStepButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.chancelButton_Click);
			// 
			// descriptionPanel
			// 
			this.descriptionPanel.BackColor = System.Drawing.Color.White;
			this.descriptionPanel.Controls.Add(this.descriptionTextLabel);
			this.descriptionPanel.Controls.Add(this.descriptionTitleLabel);
			resources.ApplyResources(this.descriptionPanel, "descriptionPanel");
			this.descriptionPanel.Name = "descriptionPanel";
			// 
			// descriptionTextLabel
			// 
			resources.ApplyResources(this.descriptionTextLabel, "descriptionTextLabel");
			this.descriptionTextLabel.Name = "descriptionTextLabel";
			// 
			// descriptionTitleLabel
			// 
			resources.ApplyResources(this.descriptionTitleLabel, "descriptionTitleLabel");
			this.descriptionTitleLabel.Name = "descriptionTitleLabel";
			// 
			// fdtProjectTreeImageList
			// 
			this.fdtProjectTreeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.fdtProjectTreeImageList, "fdtProjectTreeImageList");
			this.fdtProjectTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// rightPanel
			// 
			resources.ApplyResources(this.rightPanel, "rightPanel");
			this.rightPanel.Name = "rightPanel";
			// 
			// leftPanel
			// 
			resources.ApplyResources(this.leftPanel, "leftPanel");
			this.leftPanel.Name = "leftPanel";
			// 
			// vendorProductLabel
			// 
			resources.ApplyResources(this.vendorProductLabel, "vendorProductLabel");
			this.vendorProductLabel.Name = "vendorProductLabel";
			// 
			// TciFdtImportWizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ControlBox = false;
			this.Controls.Add(this.vendorProductLabel);
			this.Controls.Add(this.leftPanel);
			this.Controls.Add(this.rightPanel);
			this.Controls.Add(this.nextButton);
			this.Controls.Add(this.finishButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.previousButton);
			this.Controls.Add(this.descriptionPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TciFdtImportWizardForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.descriptionPanel.ResumeLayout(false);
			this.descriptionPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Component Designer generated code

        #region Visual-Studio Designer
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Panel descriptionPanel;
		private System.Windows.Forms.Label descriptionTextLabel;
		private System.Windows.Forms.Label descriptionTitleLabel;
		private System.Windows.Forms.ImageList fdtProjectTreeImageList;
		private System.Windows.Forms.Panel rightPanel;
		private System.Windows.Forms.Panel leftPanel;
		private System.Windows.Forms.Label vendorProductLabel;
        #endregion
    }
}
