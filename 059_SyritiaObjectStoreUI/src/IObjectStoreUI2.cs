using System.Collections.Generic;
using Syritia.ObjectStore;

namespace Syritia.ObjectStoreUI
{
	/// <summary>
	/// Component that provides user interface for accessing object store.
	/// </summary>
	public interface IObjectStoreUI2
	{
		/// <summary>
		/// Gets the configuration.
		/// </summary>
		/// <value>The configuration.</value>
		ObjectStoreUIConfiguration Configuration { get; }

		/// <summary>
		/// Gets the recent files.
		/// </summary>
		/// <value>The recent files.</value>
		IList<RecentFileConfigurationItem> RecentFiles { get; }

		/// <summary>
		/// Opens the specified solution.
		/// </summary>
		/// <param name="filename">Name of the solution that should be opened.</param>
		void OpenSolution(string filename);

		/// <summary>
		/// Opens the specified project solution.
		/// </summary>
		/// <param name="filename">Name of the solution the project is stored in.</param>
		void OpenProjectSolution(string filename);

		/// <summary>
		/// Opens the specified catalog.
		/// </summary>
		/// <param name="filename">Name of the catalog solution in which the catalog is stored in.</param>
		void OpenCatalogSolution(string filename);

		/// <summary>
		/// Opens the specified clipboard.
		/// </summary>
		/// <param name="filename">Name of the clipboard solution in which the clipboard is stored in.</param>
		void OpenClipboardSolution(string filename);

		/// <summary>
		/// Opens the specified lexicon (note: does not need/have lexicon.xml file within the directory)
		/// </summary>
		/// <param name="filename">Name of the catalog solution in which the lexicon is stored in.</param>
		void OpenLexiconSolution(string filename);

		/// <summary>
		/// Opens the last open solution again.
		/// </summary>
		bool OpenLastSolution();

		/// <summary>
		/// Creates a new solution.
		/// </summary>
		void NewSolution();

		/// <summary>
		/// Creates a new solution of the type project.
		/// </summary>
		void NewProjectSolution();

		/// <summary>
		/// Creates a new solution of the type catalog.
		/// </summary>
		void NewCatalogSolution();

		/// <summary>
		/// Creates a new solution of the type clipboard.
		/// </summary>
		void NewClipboardSolution();

		/// <summary>
		/// Creates a new solution of the type lexicon.
		/// </summary>
		void NewLexiconSolution();

		/// <summary>
		/// Saves the current active solution. Shows a file dialog if the solution is untitled.
		/// </summary>
		/// <param name="onClosing">if set to <c>true</c> it means that we are in the case of closing the application.</param>
		/// <returns>True if saved successfully, otherwise false.</returns>
		bool SaveSolution(bool onClosing);

		/// <summary>
		/// Save the active solution and of the document window in which it is opened using a new name.
		/// </summary>
		/// <returns>True if saved successfully, otherwise false.</returns>
		bool SaveSolutionAs();

		/// <summary>
		/// Closes the current solution.
		/// </summary>
		/// <returns>True if closed successfully, otherwise false.</returns>
		bool CloseSolution();

		/// <summary>
		/// Deletes a file reference from recent file list.
		/// </summary>
		/// <param name="path">The path of the file we need to delete from list.</param>
		void RemoveRecentFile(string path);
	}
}
