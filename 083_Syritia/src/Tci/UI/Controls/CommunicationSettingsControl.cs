/*
 * User control for choosing the DTM proxy that handles communication: either the
 * communication-server proxy or one picked by hand from a list of usable proxies. Initialize fills
 * the list from the first subsystem item and preselects the option and row that match that item's
 * current proxy. The radio-button and list-selection handlers keep selectedDtmProxy,
 * selectedItemIndex and useCommunicationServer in step and report each change through
 * SelectedDtmProxyChanged. The host reads SelectedDtmProxy and UseCommunicationServer afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syritia.Tci.FdtConnector.XmlWrapper;
using Syritia.Fdt.Container;

namespace Syritia.Tci.UI.Controls
{
	public class CommunicationSettingsControl : UserControl
	{
        event EventHandler<SelectionInformationChangedEventArgs> selectedDtmProxyChanged = null;
        public event EventHandler<SelectionInformationChangedEventArgs> SelectedDtmProxyChanged
        {
            add
            {
                this.selectedDtmProxyChanged += value;
            }
            remove
            {
                this.selectedDtmProxyChanged -= value;
            }
        }


        private System.Windows.Forms.RadioButton communicationServerRadioButton;
		private System.Windows.Forms.RadioButton manualRadioButton;
		private System.Windows.Forms.ListView possibleDtmsListView;
        private IDtmProxy selectedDtmProxy = null;
        public IDtmProxy SelectedDtmProxy
        {
            get
            {
                return this.selectedDtmProxy;
            }
        }

        /// <summary>
        /// This proxy becomes the selection whenever the communication-server option is active.
        /// Initialize takes it from the invocation interface.
        /// </summary>
        private IDtmProxy tciCommServerDtmProxy = null;
		private bool useCommunicationServer = true;
        public bool UseCommunicationServer
        {
            get
            {
                return this.useCommunicationServer;
            }
        }
		private IAbstractItem item = null;
		/// <summary>
		/// Row of the last list selection. It is reused when the manual option is checked again, so
		/// that the same row is reselected.
		/// </summary>
		private int selectedItemIndex = 0;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.ColumnHeader nameHeader;
		private System.Windows.Forms.ColumnHeader vendorHeader;
		private System.Windows.Forms.ColumnHeader versionHeader;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public CommunicationSettingsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The control fills its parent and starts hidden. The list is usable only while the
			// manual option is checked, and the designer leaves that option unchecked.
			Dock = DockStyle.Fill;
			selectedItemIndex = 0;
			Visible = false;
			possibleDtmsListView.Enabled = manualRadioButton.Checked;
		}

		/// <summary>
		/// Clear removes both items and columns, so the three headers are rebuilt on every call.
		/// The rebuild runs inside BeginUpdate/EndUpdate and SuspendLayout/ResumeLayout, so the
		/// list is redrawn once at the end rather than after each change.
		/// </summary>
		public void Initialize(IInvocationInterface invocationInterface)
		{
			SuspendLayout ();
			possibleDtmsListView.BeginUpdate ();

			possibleDtmsListView.Clear ();
			possibleDtmsListView.View = View.Details;

			possibleDtmsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;

			System.Windows.Forms.ColumnHeader nameHeader = new System.Windows.Forms.ColumnHeader ();
			nameHeader.Text = "Name";
			nameHeader.Width = 90;

			System.Windows.Forms.ColumnHeader vendorHeader = new System.Windows.Forms.ColumnHeader ();
			vendorHeader.Text = "Vendor";
			vendorHeader.Width = 90;

			System.Windows.Forms.ColumnHeader versionHeader = new System.Windows.Forms.ColumnHeader ();
			versionHeader.Text = "Version";
			versionHeader.Width = 80;

			tciCommServerDtmProxy = invocationInterface.TciCommDtmProxy;

			possibleDtmsListView.Columns.AddRange (new System.Windows.Forms.ColumnHeader[] { nameHeader, vendorHeader, versionHeader });

			// Only the first subsystem item is used. With no subsystem list, or an empty one, the
			// list stays empty and neither option is changed.
			if (invocationInterface.SubSystemList != null && invocationInterface.SubSystemList.SubSystemItems.Count > 0)
			{
				item = invocationInterface.SubSystemList.SubSystemItems[0];

				foreach (IDtmProxy usableDtmProxy in item.UsableDtmProxies)
				{
					ListViewItem listViewItem = new ListViewItem (new string[] { usableDtmProxy.Name, usableDtmProxy.Vendor, usableDtmProxy.Version }, 0);
					listViewItem.Tag = usableDtmProxy;
					possibleDtmsListView.Items.Add (listViewItem);
				}
                // A column width of -1 sizes the name column to its longest entry.
                possibleDtmsListView.Columns[0].Width = -1;
				
				selectedDtmProxy = invocationInterface.SubSystemList.SubSystemItems[0].SelectedDtmProxy;

                if (this.selectedDtmProxy != null)
                {
                    // This is a reference comparison. The server option is chosen only when the
                    // current proxy is the communication-server proxy object itself.
                    if (this.selectedDtmProxy == invocationInterface.TciCommDtmProxy)
                    {
                        communicationServerRadioButton.Checked = true;
                    }
                    else
                    {
                        // Rows were added in UsableDtmProxies order, so the list position is also
                        // the row position. For example, the second of three proxies gives index 1
                        // and row 1. A proxy that is not in the list leaves both options
                        // unchanged.
                        int index = invocationInterface.SubSystemList.SubSystemItems[0].UsableDtmProxies.IndexOf (this.selectedDtmProxy);
					
                        if (index >= 0)
                        {
                            // Checking this option runs manuelRadioButton_CheckedChanged at once,
                            // and that handler selects the row at selectedItemIndex. The next line
                            // then selects the matching row, and its SelectedIndexChanged sets
                            // selectedDtmProxy and selectedItemIndex to that row.
                            manualRadioButton.Checked = true;

                            possibleDtmsListView.Items[index].Selected = true;
                            possibleDtmsListView.Select ();
                            possibleDtmsListView.Refresh ();
                        }
                    }
				}
			}
            
			possibleDtmsListView.EndUpdate ();
			ResumeLayout (true);
		}

		protected void OnSelectedDtmProxyChanged (IDtmProxy selectedDtmProxy)
		{
			if (this.selectedDtmProxyChanged != null)
			{
				this.selectedDtmProxyChanged(this, new SelectionInformationChangedEventArgs (selectedDtmProxy, false));
			}
		}

		/// <summary>
		/// This handler is wired only to the manual option. Because the two radio buttons exclude
		/// each other, it also runs when the server option gets checked, and then manualSelected is
		/// false.
		/// </summary>
		private void manuelRadioButton_CheckedChanged (object sender, EventArgs e)
		{
			RadioButton checkedButton = sender as RadioButton;

			if (checkedButton != null)
			{
				possibleDtmsListView.BeginUpdate ();

				bool manualSelected = checkedButton.Checked;
				useCommunicationServer = !manualSelected;

				// If the manual option is checked but the list is empty, the else branch runs as
				// well and the server proxy becomes the selection.
				if (manualSelected && possibleDtmsListView.Items.Count > 0)
				{
					manualRadioButton.Checked = true;

                    // With no proxy yet, the first row is selected. Otherwise the row chosen last
                    // is selected again, and its proxy is read from the row's Tag.
                    if (this.selectedDtmProxy == null)
					{
						possibleDtmsListView.Items[0].Selected = true;
						possibleDtmsListView.Enabled = true;
						possibleDtmsListView.Select ();
						possibleDtmsListView.Refresh ();
					}
					else
					{
						possibleDtmsListView.Items[this.selectedItemIndex].Selected = true;
						this.selectedDtmProxy = possibleDtmsListView.Items[this.selectedItemIndex].Tag as IDtmProxy;
						possibleDtmsListView.Enabled = true;
						possibleDtmsListView.Select ();
						possibleDtmsListView.Refresh ();
					}


					OnSelectedDtmProxyChanged (this.selectedDtmProxy);
				}
				else
				{
                    this.selectedDtmProxy = this.tciCommServerDtmProxy;

					OnSelectedDtmProxyChanged (this.tciCommServerDtmProxy);
					possibleDtmsListView.Enabled = false;
				}

				possibleDtmsListView.EndUpdate ();
			}
		}

		/// <summary>
		/// MultiSelect is off, so SelectedItems holds at most one row. A change that leaves nothing
		/// selected keeps the previous proxy and index.
		/// </summary>
		private void communicationDTMsListView_SelectedIndexChanged (object sender, EventArgs e)
		{
			ListView selectionChangedListView = sender as ListView;

			if (selectionChangedListView != null)
			{
				if (selectionChangedListView.SelectedItems.Count > 0)
				{
					ListViewItem selectedItem = selectionChangedListView.SelectedItems[0];
					if (selectedItem != null)
					{
                        this.selectedDtmProxy = selectedItem.Tag as IDtmProxy;
						selectedItemIndex = selectionChangedListView.Items.IndexOf (selectedItem);

						OnSelectedDtmProxyChanged (this.selectedDtmProxy);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommunicationSettingsControl));
			this.communicationServerRadioButton = new System.Windows.Forms.RadioButton();
			this.manualRadioButton = new System.Windows.Forms.RadioButton();
			this.possibleDtmsListView = new System.Windows.Forms.ListView();
			this.nameHeader = new System.Windows.Forms.ColumnHeader();
			this.vendorHeader = new System.Windows.Forms.ColumnHeader();
			this.versionHeader = new System.Windows.Forms.ColumnHeader();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// communicationServerRadioButton
			// 
			this.communicationServerRadioButton.AccessibleDescription = null;
			this.communicationServerRadioButton.AccessibleName = null;
			resources.ApplyResources(this.communicationServerRadioButton, "communicationServerRadioButton");
			this.communicationServerRadioButton.BackgroundImage = null;
			this.communicationServerRadioButton.Checked = true;
			this.communicationServerRadioButton.Font = null;
			this.communicationServerRadioButton.Name = "communicationServerRadioButton";
			this.communicationServerRadioButton.TabStop = true;
			this.communicationServerRadioButton.UseVisualStyleBackColor = true;
			// 
			// manualRadioButton
			// 
			this.manualRadioButton.AccessibleDescription = null;
			this.manualRadioButton.AccessibleName = null;
			resources.ApplyResources(this.manualRadioButton, "manualRadioButton");
			this.manualRadioButton.BackgroundImage = null;
			this.manualRadioButton.Font = null;
			this.manualRadioButton.Name = "manualRadioButton";
			this.manualRadioButton.UseVisualStyleBackColor = true;
			this.manualRadioButton.CheckedChanged += new System.EventHandler(this.manuelRadioButton_CheckedChanged);
			// 
			// possibleDtmsListView
			// 
			this.possibleDtmsListView.AccessibleDescription = null;
			this.possibleDtmsListView.AccessibleName = null;
			resources.ApplyResources(this.possibleDtmsListView, "possibleDtmsListView");
			this.possibleDtmsListView.BackgroundImage = null;
			this.possibleDtmsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									this.nameHeader,
																									this.vendorHeader,
																									this.versionHeader});
			this.possibleDtmsListView.Font = null;
			this.possibleDtmsListView.MultiSelect = false;
			this.possibleDtmsListView.Name = "possibleDtmsListView";
			this.possibleDtmsListView.UseCompatibleStateImageBehavior = false;
			this.possibleDtmsListView.SelectedIndexChanged += new System.EventHandler(this.communicationDTMsListView_SelectedIndexChanged);
			// 
			// nameHeader
			// 
			resources.ApplyResources(this.nameHeader, "nameHeader");
			// 
			// vendorHeader
			// 
			resources.ApplyResources(this.vendorHeader, "vendorHeader");
			// 
			// versionHeader
			// 
			resources.ApplyResources(this.versionHeader, "versionHeader");
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.AccessibleDescription = null;
			this.descriptionLabel.AccessibleName = null;
			resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
			this.descriptionLabel.Font = null;
			this.descriptionLabel.MaximumSize = new System.Drawing.Size(270, 80);
			this.descriptionLabel.Name = "descriptionLabel";
			// 
			// CommunicationSettingsControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.possibleDtmsListView);
			this.Controls.Add(this.manualRadioButton);
			this.Controls.Add(this.communicationServerRadioButton);
			this.Font = null;
			this.Name = "CommunicationSettingsControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
