/*
 * Shows a deployment wizard dialog in which five cards share one DeploymentWorkFlow. Each card
 * raises Finished with a command. The form passes that command to the workflow's DoCommand and
 * then shows the workflow's CurrentCard. Once the workflow reports IsFinished, the cards are
 * detached and disposed and the form closes. Loading initialises the workflow and shows its
 * current card, and closing removes the workflow's temporary files.
 */
namespace BelneVel.KrcOnline.UI {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Syncfusion.Windows.Forms.Tools;
    using BelneVel.KrcOnline.Properties;
    using BelneVel.KrcOnline.UI.Cards;
    using BelneVel.Online;
    using BelneVel.TransformationService;
    public class DeploymentPackageForm2 : Form {
        /// <summary>
        /// SelectCard looks cards up here, so every card the workflow can make current must have
        /// been added.
        /// </summary>
        private readonly Dictionary<Card, CardBase> deploymentCards = new Dictionary<Card, CardBase>(10);
        private readonly DeploymentWorkFlow workflow;
        /// <summary>
        /// Set once closing begins, so card results that arrive afterwards are ignored.
        /// </summary>
        private bool closing;
        private System.ComponentModel.IContainer components;
        private GradientPanel gradientPanel1;
        private GradientPanel gradientPanelWork;
        private CardLayout cardLayout1;
        private Label label1;

        public DeploymentPackageForm2(IServiceProvider serviceProvider, IOnlineDevices onlDevices, ITransformationService codeGeneration) {
            this.InitializeComponent();

            // Removes the label placed in the container by InitializeComponent, so that the
            // container holds only the cards added below.
            this.cardLayout1.ContainerControl.Controls.Clear();

            // create WorkFlow object
            this.workflow = new DeploymentWorkFlow(serviceProvider, onlDevices, codeGeneration);

            // All cards get the same workflow instance, so anything one card sets on it is visible
            // to the others.
            this.AddCard(Card.ActivateTargetProject, new ActivateTargetProjectCard(this.workflow));
            this.AddCard(Card.DeploymentInfoCard, new DeploymentInfoCard(this.workflow));
            this.AddCard(Card.SelectTargetCell, new SelectTargetCellCard(this.workflow));
            this.AddCard(Card.ConnectController, new ConnectControllerCard(this.workflow));
            this.AddCard(Card.GenerateCode, new GenerateCodeCard(this.workflow));
        }

        public DeploymentWorkFlow Workflow { get { return this.workflow; } }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            this.closing = true;
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e) {
            this.Workflow.RemoveTemporaryFiles();
            base.OnClosed(e);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            ErrorHelper.Site = this.Site;

            // sets CurrentProjectInfo once.
            if (this.Workflow.CurrentProjectInfo == null) {
                this.Workflow.CurrentProjectInfo = this.Workflow.OnlineDevices.CurrentProject.Info;
            }

            this.Workflow.Init();
            this.SelectCard(this.Workflow.CurrentCard);
        }

        private void AddCard(Card name, CardBase card) {
            this.deploymentCards.Add(name, card);

            card.Site = this.Site;
            this.cardLayout1.ContainerControl.Controls.Add(card);
            this.cardLayout1.SetCardName(card, name.ToString());
            card.Finished += this.CardFinished;
        }

        private void CardFinished(object sender, DeploymentCardResultEventArgs e) {
            if (this.InvokeRequired) {
                // Finished may be raised off the UI thread. The call is re-posted to the form's
                // thread before any control is touched.
                BeginInvoke(new EventHandler<DeploymentCardResultEventArgs>(this.CardFinished), sender, e);
                return;
            }
            if (this.closing) {
                return;
            }
            Card previousCard = this.Workflow.CurrentCard;

            try {
                this.Workflow.DoCommand(e.Command);
            } catch (DeploymentException execption) {
                this.Workflow.OnlineDebugLog.WriteException(execption);
            }

            if (!DeploymentWorkFlow.IsFinished) {
                this.SelectCard(this.Workflow.CurrentCard);
                return;
            }

            // The last shown card gets its undisplay call before all cards are torn down.
            if (this.deploymentCards.ContainsKey(previousCard)) {
                this.deploymentCards[previousCard].OnUnDisplaying();
            }

            foreach (CardBase card in this.deploymentCards.Values) {
                card.Finished -= this.CardFinished;
                this.cardLayout1.ContainerControl.Controls.Remove(card);
                card.Dispose();
            }

            this.Close();
        }

        private void SelectCard(Card newCard) {
            string cardName = newCard.ToString();

            // Re-selecting the visible card returns early, so Display is not called twice.
            if (this.cardLayout1.SelectedCard == cardName) {
                return;
            }

            CardBase card = this.deploymentCards[newCard];

            CardBase formerCard = (CardBase)this.cardLayout1.GetComponentFromName(this.cardLayout1.SelectedCard);

            // Prevent flickering when changing card.
            // See http://social.msdn.microsoft.com/forums/en-us/winforms/thread/58E27B03-7B61-43B7-8E37-44F3242A6E74/
            card.SuspendLayout();
            formerCard.SuspendLayout();

            // The old card is undisplayed before the new one is displayed and brought to the
            // front.
            formerCard.OnUnDisplaying();
            card.Display();
            this.cardLayout1.Show(cardName);

            card.ResumeLayout(false);
            formerCard.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeploymentPackageForm2));
            this.gradientPanel1 = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.gradientPanelWork = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.cardLayout1 = new Syncfusion.Windows.Forms.Tools.CardLayout(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelWork)).BeginInit();
            this.gradientPanelWork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cardLayout1)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel1
            // 
            this.gradientPanel1.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.Vertical, System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(244)))), ((int)(((byte)(244))))), System.Drawing.Color.Gainsboro);
            this.gradientPanel1.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.gradientPanel1.BorderColor = System.Drawing.Color.DarkGray;
            this.gradientPanel1.BorderSides = System.Windows.Forms.Border3DSide.Right;
            this.gradientPanel1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.gradientPanel1, "gradientPanel1");
            this.gradientPanel1.Name = "gradientPanel1";
            // 
            // gradientPanelWork
            // 
            this.gradientPanelWork.BackColor = System.Drawing.Color.Gainsboro;
            this.gradientPanelWork.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.gradientPanelWork.BorderSingle = System.Windows.Forms.ButtonBorderStyle.None;
            this.gradientPanelWork.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gradientPanelWork.Controls.Add(this.label1);
            resources.ApplyResources(this.gradientPanelWork, "gradientPanelWork");
            this.gradientPanelWork.Name = "gradientPanelWork";
            this.gradientPanelWork.ThemesEnabled = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.cardLayout1.SetCardName(this.label1, resources.GetString("label1.CardName"));
            this.label1.MinimumSize = new System.Drawing.Size(26, 11);
            this.cardLayout1.SetMinimumSize(this.label1, ((System.Drawing.Size)(resources.GetObject("label1.MinimumSize"))));
            this.label1.Name = "label1";
            this.cardLayout1.SetPreferredSize(this.label1, ((System.Drawing.Size)(resources.GetObject("label1.PreferredSize"))));
            // 
            // cardLayout1
            // 
            this.cardLayout1.ContainerControl = this.gradientPanelWork;
            resources.ApplyResources(this.cardLayout1, "cardLayout1");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.gradientPanelWork);
            this.Controls.Add(this.gradientPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeploymentPackageForm2";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelWork)).EndInit();
            this.gradientPanelWork.ResumeLayout(false);
            this.gradientPanelWork.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cardLayout1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
