namespace BelneVel.TreeViews.EditCommands
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using BelneVel.TreeViews.StructureViews;
    using Syritia.ObjectStoreUI.StructureProvider;

    public class CatalogTreeTabPage : TabPage
    {
        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogTreeTabPage"/> class.
        /// </summary>
        public CatalogTreeTabPage(CatalogStructureView structureView)
        {
            this.InitializeComponent(structureView);

            // 必要な場合は初期化処理をInitializeComponent 呼び出しの後に追加してください。
            this.catalogStructureView1.SelectedObjectChanged += this.CatalogStructureView1OnSelectedObjectChanged;
            this.catalogStructureView1.TreeItemDoubleClicked += this.CatalogStructureView1OnDoubleClick;
            this.catalogStructureView1.TreeRefreshStateChanged += this.CatalogStructureView1TreeRefreshStateChanged;
        }

        #endregion

        #region イベント

        /// <summary>
        /// ツリー項目がダブルクリックされた時に発生するイベントです。
        /// </summary>
        public event EventHandler<ItemDoubleClickedEventArgs> TreeItemDoubleClicked;

        /// <summary>
        /// ツリーで選択されたオブジェクトが変わったときに発生するイベントです。
        /// </summary>
        public event EventHandler<StructureViewEventArgs> SelectedObjectChanged;

        /// <summary>
        /// TreeRefreshStateChanged
        /// </summary>
        public event EventHandler<TreeRefreshStateChangedEventArgs> TreeRefreshStateChanged;

        #endregion

        #region プロパティ

        #endregion

        #region パブリックメソッド

        public void SelectFirstItem()
        {
            this.catalogStructureView1.SelectFirstItem();
        }

        public void FocusSearchBox()
        {
            this.catalogStructureView1.FocusSearchBox();
        }

        public void ExpandAll()
        {
            this.catalogStructureView1.ExpandAll(null);
        }
        #endregion

        #region プロテクトメソッド

        protected virtual void OnTreeRefreshStateChanged(TreeRefreshStateChangedEventArgs e)
        {
            this.TreeRefreshStateChanged?.Invoke(this, e);
        }

        protected virtual void OnSelectedObjectChanged(StructureViewEventArgs e)
        {
            this.SelectedObjectChanged?.Invoke(this, e);
        }

        protected virtual void OnTreeItemDoubleClicked(ItemDoubleClickedEventArgs e)
        {
            this.TreeItemDoubleClicked?.Invoke(this, e);
        }

        #endregion

        #region デストラクタ

        #endregion

        #region 内部メソッド

        private void CatalogStructureView1TreeRefreshStateChanged(object sender, TreeRefreshStateChangedEventArgs e)
        {
            this.OnTreeRefreshStateChanged(e);
        }

        private void CatalogStructureView1OnDoubleClick(object sender, EventArgs e)
        {
            this.OnTreeItemDoubleClicked(new ItemDoubleClickedEventArgs { SelectedObject = this.catalogStructureView1.SelectedObject });
        }

        private void CatalogStructureView1OnSelectedObjectChanged(object sender, StructureViewEventArgs e)
        {
            this.OnSelectedObjectChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Controls.Clear();
                this.catalogStructureView1.SelectedObjectChanged -= this.CatalogStructureView1OnSelectedObjectChanged;
                this.catalogStructureView1.TreeItemDoubleClicked -= this.CatalogStructureView1OnDoubleClick;
                this.catalogStructureView1.TreeRefreshStateChanged -= this.CatalogStructureView1TreeRefreshStateChanged;
                this.catalogStructureView1.Dispose();
                this.catalogStructureView1 = null;
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        private IContainer components;

        private ElementHost elementHost1;

        private CatalogStructureView catalogStructureView1;

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.catalogStructureView1 = new CatalogStructureView();
            this.SuspendLayout();
            // 
            // catalogStructureView1
            // 
            this.catalogStructureView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.catalogStructureView1.AutoSize = true;
            this.catalogStructureView1.BackColor = System.Drawing.SystemColors.Window;
            this.catalogStructureView1.ContextMenuName = null;
            this.catalogStructureView1.Location = new System.Drawing.Point(0, 0);
            this.catalogStructureView1.Name = "catalogStructureView1";
            this.catalogStructureView1.RootObject = null;
            this.catalogStructureView1.SelectedObject = null;
            this.catalogStructureView1.SelectionMode = default(Syritia.ObjectStoreUI.StructureProvider.StructureViewSelectionMode);
            this.catalogStructureView1.ShowCheckBoxes = false;
            this.catalogStructureView1.ShowRoot = true;
            this.catalogStructureView1.Size = new System.Drawing.Size(319, 261);
            this.catalogStructureView1.StructureProvider = null;
            this.catalogStructureView1.TabIndex = 0;
            // 
            // CatalogTreeTabPage
            // 
            this.ResumeLayout(false);
        }

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent(CatalogStructureView structureView)
        {
            this.catalogStructureView1 = structureView;
            this.SuspendLayout();
            // 
            // catalogStructureView1
            // 
            this.catalogStructureView1.BackColor = System.Drawing.SystemColors.Window;
            this.catalogStructureView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.catalogStructureView1.ContextMenuName = null;
            this.catalogStructureView1.Location = new System.Drawing.Point(0, 0);
            this.catalogStructureView1.Name = "catalogStructureView1";
            this.catalogStructureView1.SelectionMode = default(Syritia.ObjectStoreUI.StructureProvider.StructureViewSelectionMode);
            this.catalogStructureView1.ShowCheckBoxes = false;
            this.catalogStructureView1.ShowRoot = false;
            this.catalogStructureView1.Size = new System.Drawing.Size(319, 261);
            this.catalogStructureView1.TabIndex = 0;
            // 
            // CatalogTreeTabPage
            // 
            this.ResumeLayout(false);
            this.Controls.Add(this.catalogStructureView1);
        }

        #endregion

        #endregion
    }
}
