using System.Windows.Forms;
using Syritia.ObjectStoreUI.Controls;

namespace Syritia.ObjectStoreUI.Commands
{
	public partial class FileSaveCommand
	{
		/// <summary>
		/// Saves the open solution while a progress dialog is shown; an unnamed solution is saved through Save As.
		/// </summary>
		/// <param name="onClosing">True when the save is part of closing the application.</param>
		/// <returns>True if the solution was saved.</returns>
		public bool Save(bool onClosing)
		{
			if (Solution == null || !Solution.IsOpen)
				return false;
			if (Solution.Unnamed)
				return Component.SaveSolutionAs();

			using (SaveSolutionForm form = new SaveSolutionForm(Solution.Save))
			{
				if (form.ShowDialog() == DialogResult.OK)
					return true;
				if (form.Exception != null)
					WriteError(form.Exception.Message);
				return false;
			}
		}
	}
}
