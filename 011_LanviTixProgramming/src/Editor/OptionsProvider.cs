/*
 * Gives each editor its own clone of the default options with Enter accepting completions. Options
 * passed back for saving are ignored.
 */
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;

namespace LanviTix.Programming.Editor
{
	public class OptionsProvider : IOptionsProvider
	{
		public EditorOptions GetOptions(LandaliaTextEditor editor)
		{
			var options = (EditorOptions)EditorOptions.DefaultOptions.Clone();

			options.UseEnterToComplete = true;

			return options;
		}

		public void SaveOptions(EditorOptions options)
		{
		}
	}
}
