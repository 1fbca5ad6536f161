using System.ComponentModel.Composition;
using LanviTix.Programming.Editor;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Technology;

namespace LanviTix.TechnologyManager.Ilf
{
	/// <summary>
	/// Code editor, just like <see cref="WorkVisualCodeEditor"/> with the <see cref="ISimEditorEnvironment"/> editor environment.
	/// </summary>
	[Export(typeof(ICodeEditor))]
	public class SimCodeEditor : WorkVisualCodeEditor
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editorEnvironment">Implementation of the editor environment.</param>
		[ImportingConstructor]
		public SimCodeEditor([Import] ISimEditorEnvironment editorEnvironment) : base(editorEnvironment, editorEnvironment.FileAccess)
		{
		}
	}
}
