namespace BelneVel.BrisaLio.Dialogs
{
    partial class AboutBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelProductName = new System.Windows.Forms.Label();
            this.labelProductVersion = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelCompanyInfo = new System.Windows.Forms.Label();
            this.linkLabelCompanyWeb = new System.Windows.Forms.LinkLabel();
            this.labelBuildTime = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.listViewOptions = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.imageListOptionsIcons = new System.Windows.Forms.ImageList(this.components);
            this.linkLabelLicenseTerms = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // labelProductName
            // 
            resources.ApplyResources(this.labelProductName, "labelProductName");
            this.labelProductName.BackColor = System.Drawing.Color.Transparent;
            this.labelProductName.Name = "labelProductName";
            // 
            // labelProductVersion
            // 
            resources.ApplyResources(this.labelProductVersion, "labelProductVersion");
            this.labelProductVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelProductVersion.Name = "labelProductVersion";
            // 
            // labelCopyright
            // 
            resources.ApplyResources(this.labelCopyright, "labelCopyright");
            this.labelCopyright.BackColor = System.Drawing.Color.Transparent;
            this.labelCopyright.Name = "labelCopyright";
            // 
            // labelCompanyInfo
            // 
            resources.ApplyResources(this.labelCompanyInfo, "labelCompanyInfo");
            this.labelCompanyInfo.BackColor = System.Drawing.Color.Transparent;
            this.labelCompanyInfo.Name = "labelCompanyInfo";
            // 
            // linkLabelCompanyWeb
            // 
            resources.ApplyResources(this.linkLabelCompanyWeb, "linkLabelCompanyWeb");
            this.linkLabelCompanyWeb.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelCompanyWeb.Name = "linkLabelCompanyWeb";
            this.linkLabelCompanyWeb.TabStop = true;
            this.linkLabelCompanyWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkLabelCompanyWebLinkClicked);
            // 
            // labelBuildTime
            // 
            resources.ApplyResources(this.labelBuildTime, "labelBuildTime");
            this.labelBuildTime.BackColor = System.Drawing.Color.Transparent;
            this.labelBuildTime.Name = "labelBuildTime";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listViewOptions
            // 
            resources.ApplyResources(this.listViewOptions, "listViewOptions");
            this.listViewOptions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName});
            this.listViewOptions.FullRowSelect = true;
            this.listViewOptions.GridLines = true;
            this.listViewOptions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewOptions.MultiSelect = false;
            this.listViewOptions.Name = "listViewOptions";
            this.listViewOptions.ShowGroups = false;
            this.listViewOptions.SmallImageList = this.imageListOptionsIcons;
            this.listViewOptions.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewOptions.UseCompatibleStateImageBehavior = false;
            this.listViewOptions.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // imageListOptionsIcons
            // 
            this.imageListOptionsIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageListOptionsIcons, "imageListOptionsIcons");
            this.imageListOptionsIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // linkLabelLicenseTerms
            // 
            resources.ApplyResources(this.linkLabelLicenseTerms, "linkLabelLicenseTerms");
            this.linkLabelLicenseTerms.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelLicenseTerms.Name = "linkLabelLicenseTerms";
            this.linkLabelLicenseTerms.TabStop = true;
            this.linkLabelLicenseTerms.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLicenseTermsLinkClicked);
            // 
            // AboutBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOK;
            this.Controls.Add(this.linkLabelLicenseTerms);
            this.Controls.Add(this.listViewOptions);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabelCompanyWeb);
            this.Controls.Add(this.labelCompanyInfo);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelBuildTime);
            this.Controls.Add(this.labelProductVersion);
            this.Controls.Add(this.labelProductName);
            this.Controls.Add(this.buttonOK);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelProductName;
        private System.Windows.Forms.Label labelProductVersion;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.Label labelCompanyInfo;
        private System.Windows.Forms.LinkLabel linkLabelCompanyWeb;
        private System.Windows.Forms.Label labelBuildTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView listViewOptions;
        private System.Windows.Forms.ImageList imageListOptionsIcons;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.LinkLabel linkLabelLicenseTerms;
    }
}
