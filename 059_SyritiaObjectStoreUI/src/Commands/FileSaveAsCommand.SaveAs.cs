using System.Windows.Forms;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.Controls;

namespace Syritia.ObjectStoreUI.Commands
{
	public partial class FileSaveAsCommand
	{
		/// <summary>
		/// Asks for a file name (of the solution's type) and saves the open solution under it.
		/// </summary>
		/// <returns>True if the solution was saved.</returns>
		public bool SaveAs()
		{
			if (Solution == null || !Solution.IsOpen)
				return false;

			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				bool catalog = Solution.SolutionType == SolutionType.Catalog || Solution.SolutionType == SolutionType.Clipboard;
				dialog.Filter = catalog ? FileTypes.FilterAllTypesCatalog : FileTypes.FilterAllTypesProject;
				dialog.DefaultExt = catalog ? FileTypes.Catalog : FileTypes.Project;
				dialog.InitialDirectory = GetRootedPath(catalog ? Component.Configuration.DefaultCatalogDirectory : Component.Configuration.DefaultSolutionDirectory);
				dialog.FileName = Solution.Name;
				if (dialog.ShowDialog() != DialogResult.OK)
					return false;

				using (SaveAsForm form = new SaveAsForm(Solution.SaveAs, dialog.FileName))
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
}
