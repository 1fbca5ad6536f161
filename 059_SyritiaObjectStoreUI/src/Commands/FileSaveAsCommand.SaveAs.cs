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
				bool lexicon = Solution.SolutionType == SolutionType.Lexicon;
				dialog.Filter = catalog ? FileTypes.FilterAllTypesCatalog : lexicon ? FileTypes.FilterAllTypesLexicon : FileTypes.FilterAllTypesProject;
				dialog.DefaultExt = catalog ? FileTypes.Catalog : lexicon ? FileTypes.Lexicon : FileTypes.Project;
				// Lexicons are kept in the catalog directory, where adding and opening them starts.
				dialog.InitialDirectory = GetRootedPath(catalog || lexicon ? Component.Configuration.DefaultCatalogDirectory : Component.Configuration.DefaultSolutionDirectory);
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
