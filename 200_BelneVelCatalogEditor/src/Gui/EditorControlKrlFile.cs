/*
 * Shows the Text of a VMKrlFile in a read-only rich text box.
 */
using System.Windows.Forms;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

// ReSharper disable once CheckNamespace
namespace BelneVel.CatalogEditor.Gui
{
	public partial class EditorControlKrlFile
	{
		private VMKrlFile obj;

		public EditorControlKrlFile()
		{
			InitializeComponent();
		}

		public VMKrlFile Object
		{
			get { return obj; }
			set { SetObject(value); }
		}

		private void SetObject(VMKrlFile value)
		{
			// A null value is ignored, so the previous file stays displayed and Object keeps
			// returning it.
			if (value == null)
			{
				return;
			}
			this.obj = value;
			this.richTextBox1.Text = this.obj.Text;
		}
	}
}
