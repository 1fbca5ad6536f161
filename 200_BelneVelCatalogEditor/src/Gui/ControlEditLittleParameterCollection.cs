/*
 * Shows a scrolling list of ControlEditLittleParameter rows for a VMCommand's Parameters list. The
 * rows are built when the command is set and are then kept in step by ListChanged events. An added
 * item creates a row under the previous one, a deleted item removes the row at the same index, and
 * ItemChanged refreshes one row. Each row's SelectionChanged updates selectedControlIndex and the
 * highlight colours. AddNew and RemoveSelected change the list through the command with update
 * set, so ItemChanged events raised during those calls do not refresh rows.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.CatalogEditor.ViewModel;

// ReSharper disable once CheckNamespace
namespace BelneVel.CatalogEditor.Gui
{
	public partial class ControlEditLittleParameterCollection : UserControl
	{
		/// <summary>
		/// Row i in panel1 always shows command.Parameters[i]. Rows are added and removed by the list
		/// events, never directly.
		/// </summary>
		private VMCommand command;

		/// <summary>
		/// While true, ItemChanged events are ignored; Reset, ItemAdded and ItemDeleted are still
		/// handled.
		/// </summary>
		private bool update;

		/// <summary>
		/// Index in panel1.Controls of the highlighted row, or -1 for none.
		/// </summary>
		private int selectedControlIndex;

		public ControlEditLittleParameterCollection()
		{
			InitializeComponent();
			selectedControlIndex = -1;
		}

		public VMCommand Object
		{
			get { return command; }
			set
			{
				// Assigning the same command keeps the existing rows and selection; a different
				// command rebuilds everything.
				if (command == value)
				{
					return;
				}
				SetObject(value);
			}
		}

		/// <summary>
		/// The new row is created and focused by the ItemAdded event, not here; command must be
		/// set.
		/// </summary>
		public void AddNew()
		{
			update = true;
			try
			{
				command.AddNewParameter();
			}
			finally
			{
				update = false;
			}
		}

		public void RemoveSelected()
		{
			if (selectedControlIndex == -1)
			{
				return;
			}
			update = true;
			try
			{
				// The row is captured first because DeleteParameter raises ItemDeleted, which
				// takes it out of panel1.
				var control = (ControlEditLittleParameter)panel1.Controls[selectedControlIndex];
				command.DeleteParameter(selectedControlIndex);
				// The rows after the deleted one now sit one index earlier, so each is placed
				// under its new predecessor.
				for (var i = selectedControlIndex; i < panel1.Controls.Count; i++)
				{
					SetControlPosition((ControlEditLittleParameter)panel1.Controls[i], i);
				}
				// The selection stays at the same index, or moves to the last row if the deleted
				// one was last: removing index 2 of 3 rows leaves 2 rows and selects index 1.
				if (panel1.Controls.Count > 0)
				{
					if (selectedControlIndex < panel1.Controls.Count)
					{
						((ControlEditLittleParameter)panel1.Controls[selectedControlIndex]).SelectControl();
					}
					else
					{
						selectedControlIndex = panel1.Controls.Count - 1;
						((ControlEditLittleParameter)panel1.Controls[selectedControlIndex]).SelectControl();
					}
				}
				else
				{
					selectedControlIndex = -1;
				}
				control.SelectionChanged -= OnLittleParameterControlSelected;
			}
			finally
			{
				update = false;
			}
		}

		private void SetObject(VMCommand command)
		{
			// Detach from the old list so that its events no longer reach this panel.
			if (this.command != null)
			{
				this.command.Parameters.ListChanged -= OnParameters_ListChanged;
			}
			this.command = command;
			if (command != null)
			{
				command.Parameters.ListChanged += OnParameters_ListChanged;
			}

			UpdateFromNewObject();
		}

		private void OnParameters_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				// Reset removes all rows without creating new ones from the list.
				case ListChangedType.Reset:
					panel1.Controls.Clear();
					break;
				case ListChangedType.ItemAdded:
					UpdateControlWithAddedItem(e.NewIndex);
					break;
				case ListChangedType.ItemDeleted:
					// Uses NewIndex as the position of the removed row, which relies on row i
					// matching item i.
					panel1.Controls.RemoveAt(e.NewIndex);
					break;
				// Moves and property-descriptor changes leave the rows unchanged.
				case ListChangedType.ItemMoved:
					break;
				case ListChangedType.ItemChanged:
					if (update)
					{
						return;
					}
					// Refreshes the row at e.NewIndex.
					var control = (ControlEditLittleParameter)panel1.Controls[e.NewIndex];
					control.UpdateControl();
					break;
				case ListChangedType.PropertyDescriptorAdded:
					break;
				case ListChangedType.PropertyDescriptorDeleted:
					break;
				case ListChangedType.PropertyDescriptorChanged:
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Positioning reads panel1.Controls[index - 1], so rows must be created in index order
		/// with the earlier rows already in the panel. The width leaves room for the scroll bar: a
		/// 407-wide panel gives a 383-wide row with the bar and 400 without.
		/// </summary>
		private ControlEditLittleParameter GetLittleParameterControl(VMDomainProperty parameter, int index)
		{
			var control = new ControlEditLittleParameter();
			control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			SetControlPosition(control, index);

			control.Object = parameter;
			SetControlPosition(control, index);

			if (panel1.VerticalScroll.Visible)
			{
				control.Size = new Size(panel1.Size.Width - 24, control.Size.Height);
			}
			else
			{
				control.Size = new Size(panel1.Size.Width - 7, control.Size.Height);
			}
			control.SelectionChanged += OnLittleParameterControlSelected;
			return control;
		}

		private void UpdateControlWithAddedItem(int index)
		{
			panel1.SuspendLayout();
			var parameter = command.Parameters[index];
			var control = GetLittleParameterControl(parameter, index);
			panel1.Controls.Add(control);
			panel1.ResumeLayout();

			// Focus goes to the new row through SelectControl, which does not raise
			// SelectionChanged.
			control.SelectControl();
		}

		private void OnLittleParameterControlSelected(object sender, System.EventArgs e)
		{
			// The sender is highlighted dark grey and its index is stored; every other row gets
			// light grey (226, 226, 226).
			for (var i = 0; i < panel1.Controls.Count; i++)
			{
				var control = panel1.Controls[i];
				if (control == sender)
				{
					control.BackColor = Color.DarkGray;
					selectedControlIndex = i;
				}
				else
				{
					control.BackColor = Color.FromArgb(255, 226, 226, 226);
				}
			}
		}

		private void UpdateFromNewObject()
		{
			// Clears the rows and the selection, then adds one row per parameter in list order; a
			// null command leaves the panel empty.
			panel1.SuspendLayout();
			panel1.Controls.Clear();
			selectedControlIndex = -1;

			if (command != null)
			{
				var index = 0;
				foreach (var parameter in command.Parameters)
				{
					var control = GetLittleParameterControl(parameter, index);
					panel1.Controls.Add(control);
					index++;
				}
			}

			panel1.ResumeLayout();
		}

		private void SetControlPosition(ControlEditLittleParameter control, int index)
		{
			// The first row goes to y = 2, shifted by AutoScrollPosition.Y (negative when
			// scrolled) so it sits at the top of the scrolled content. Each later row goes to its
			// predecessor's Y plus its own height plus 2, so a predecessor at y 2 and a height of
			// 26 give 30.
			if (index < 1)
			{
				control.Location = new System.Drawing.Point(2, 2 + panel1.AutoScrollPosition.Y);
			}
			else
			{
				var y = panel1.Controls[index - 1].Location.Y;
				var height = control.Size.Height;
				var controlY = y + height + 2;
				control.Location = new System.Drawing.Point(2, controlY);
			}
		}
	}
}
