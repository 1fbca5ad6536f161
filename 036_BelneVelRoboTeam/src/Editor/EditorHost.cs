using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.Model;
using BelneVel.RoboTeam.Model.NetworkDiagram;
using BelneVel.RoboTeam.Model.RoboTeamDiagram;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.RoboTeam.Editor
{
	/// <summary>
	/// Represents a form implementing the editor of a RoboTeam visual element.
	/// </summary>
	internal class EditorHost : UserControl
	{
		/// <summary>
		/// The view model of the diagram shown by this editor.
		/// </summary>
		private readonly WorkVisualCommonUI.DiagramControl.ViewModel.VMWorkVisualDiagram viewModel;
		/// <summary>
		/// Each constructor sets only one of these three fields, and the other two stay null.
		/// Because of this, VmNetworkEditor or VmRoboTeamEditor returns null for the other editor
		/// kinds.
		/// </summary>
		private readonly KinematicViewModel vmKinematic;

		private readonly VMRobotsNetworkEditor vmNetworkEditor;

		private readonly VMRoboTeamEditor vmRoboTeamEditor;

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorHost"/> class
		/// that represents the editor of a given RoboTeam.
		/// </summary>
		/// <param name="roboTeam">
		/// The RoboTeam represented by this form.
		/// </param>
		public EditorHost(RoboTeamComponent roboTeamComponent, IRoboTeam roboTeam)
		{
			// InitializeComponent must run first because it creates elementHost, which the code
			// below fills.
			this.InitializeComponent();
			// Store the RoboTeam for further use.
			this.ContainedNamedDomainObject = roboTeam;

			// Initialize the form with data from the RoboTeam.
			this.vmRoboTeamEditor = new VMRoboTeamEditor()
			{
				RoboTeam = roboTeam,
				VmRoboTeamDiagram = new VMRoboTeamDiagram(null, roboTeamComponent, roboTeam),
			};

			// viewModel points at the diagram inside the editor view model, so Closed reaches the
			// diagram.
			this.viewModel = this.vmRoboTeamEditor.VmRoboTeamDiagram;

			RoboTeamEditor rte = new RoboTeamEditor() { DataContext = this.vmRoboTeamEditor };

			this.elementHost.Child = rte;
			//set the roboteam toolpanel when ellementhost gets focus
			this.elementHost.Enter += (sender, e) =>
			{
				// The tool panel is switched only for the team editor, and again each time the
				// host is entered. The network and cell editors do not switch it.
				roboTeamComponent.SetToolPanel("RoboTeamEditorToolPanel");
				rte.SetKeyboardFocus();
			};
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorHost"/> class
		/// that represents the editor of a given robots network.
		/// </summary>
		/// <param name="robotsNetwork">
		/// The robots network represented by this form.
		/// </param>
		public EditorHost(RoboTeamComponent roboTeamComponent, IRobotsNetwork robotsNetwork)
		{
			{
				this.InitializeComponent();
				// Store the robots network for further use.
				this.ContainedNamedDomainObject = robotsNetwork;

				// Initialize the form with data from the robots network.
				this.vmNetworkEditor = new VMRobotsNetworkEditor()
				{
					RobotsNetwork = robotsNetwork,
					VmNetworkDiagram = new VMNetworkDiagram(null, roboTeamComponent, robotsNetwork),
				};

				this.viewModel = this.vmNetworkEditor.VmNetworkDiagram;

				RobotsNetworkEditor rne =
					new RobotsNetworkEditor() { DataContext = this.vmNetworkEditor };

				this.elementHost.Child = rne;

				this.elementHost.Enter += (sender, e) =>
				{
					rne.SetKeyboardFocus();
				};
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditorHost"/> class
		/// that represents the editor of a given cell.
		/// </summary>
		/// <param name="cell">
		/// The cell represented by this form.
		/// </param>
		public EditorHost(RoboTeamComponent roboTeamComponent, ICell cell)
		{
			this.InitializeComponent();
			// Store the cell for further use.
			this.ContainedNamedDomainObject = cell;

			// Initialize the form with data from the cell.
			this.vmKinematic = new KinematicViewModel(
				null, roboTeamComponent, cell);

			var cellEditor = new CellEditor()
			{
				DataContext = this.vmKinematic,
			};

			// The cell editor has no Enter handler, so entering it changes neither the tool panel
			// nor the focus.
			this.viewModel = this.vmKinematic;
			this.elementHost.Child = cellEditor;
		}

		/// <summary>
		/// Gets or sets the named element contained in the visual element.
		/// </summary>
		/// <value>
		/// The named element that is contained in the visual element.
		/// </value>
		public INamedDomainObject ContainedNamedDomainObject { get; set; }

		/// <summary>
		/// Gets the VM of the robots network editor.
		/// </summary>
		/// <value>
		/// The VM of the robots network editor.
		/// </value>
		public VMRobotsNetworkEditor VmNetworkEditor
		{
			get
			{
				return this.vmNetworkEditor;
			}
		}

		/// <summary>
		/// Gets the VM of the robot system editor.
		/// </summary>
		/// <value>
		/// The VM of the robot system editor.
		/// </value>
		public VMRoboTeamEditor VmRoboTeamEditor
		{
			get
			{
				return this.vmRoboTeamEditor;
			}
		}

		/// <summary>
		/// Respond to the event that the editor of the robot system diagram
		/// is closed.
		/// </summary>
		public void Closed()
		{
			// Dispose does not call this, so the owner has to call Closed itself.
			if (viewModel != null)
				this.viewModel.Closed();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// <b>True</b> if managed resources should be disposed; otherwise,
		/// <b>false</b>.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The container of the form's components.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// The element host that contains the view of this editor.
		/// </summary>
		private System.Windows.Forms.Integration.ElementHost elementHost;

		/// <summary>
		/// Initializes the control.
		/// </summary>
		private void InitializeComponent()
		{
			this.elementHost = new System.Windows.Forms.Integration.ElementHost();
			this.SuspendLayout();
			// 
			// elementHost
			// 
			this.elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementHost.Location = new Point(0, 0);
			this.elementHost.Name = "elementHost";
			this.elementHost.Size = new Size(349, 291);
			this.elementHost.TabIndex = 1;
			this.elementHost.Text = "elementHost1";
			// 
			// EditorHost
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.elementHost);
			this.Name = "EditorHost";
			this.Size = new Size(349, 291);
			this.ResumeLayout(false);
		}
	}
}
