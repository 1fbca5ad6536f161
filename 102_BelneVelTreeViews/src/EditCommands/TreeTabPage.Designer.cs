namespace BelneVel.TreeViews.EditCommands
{
    using BelneVel.TreeViews;
    using BelneVel.TreeViews.StructureProviders;
    using BelneVel.TreeViews.StructureViews;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    public class TreeTabPage : TabPage
    {
        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeTabPage"/> class.
        /// </summary>
        public TreeTabPage(Dictionary<Type, bool> filter, LandaliaTreeBaseViewProvider viewProvider)
        {
            this.InitializeComponent();

            this.tabTree.Filter = filter;
            if (viewProvider == null)
            {
                return;
            }

            this.tabTree.StructureProvider = viewProvider;
            this.tabTree.RootObject = viewProvider.RootNode;
            this.tabTree.FilterProvider = new DefaultFilterProvider();

            this.tabTree.ExpandFirstLevel();
        }

        #endregion

        #region パブリック プロパティ

        public TabTree TabTree => this.tabTree;

        #endregion

        #region パブリック メソッド

        #endregion

        #region デストラクタ

        #endregion

        #region プロテクト メソッド

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region 内部メソッド

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost = new ElementHost();
            this.tabTree = new TabTree();
            this.SuspendLayout();
            // 
            // elementHost
            // 
            this.elementHost.AutoSize = true;
            this.elementHost.Dock = DockStyle.Fill;
            this.elementHost.Location = new System.Drawing.Point(0, 0);
            this.elementHost.Name = "elementHost";
            this.elementHost.Size = new System.Drawing.Size(321, 238);
            this.elementHost.TabIndex = 0;
            this.elementHost.Text = "elementHost1";
            this.elementHost.Child = this.tabTree;
            this.Controls.Add(this.elementHost);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #endregion

        #region フィールド

        private IContainer components = null;

        private ElementHost elementHost;
        private TabTree tabTree;

        #endregion

        #region その他のプロパティ

        #endregion
    }
}
