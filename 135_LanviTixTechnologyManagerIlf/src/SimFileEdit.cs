using System.ComponentModel.Composition;
using LanviTix.Programming.Editor;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Technology;

namespace LanviTix.TechnologyManager.Ilf
{
	/// <summary>
	/// Implementation of the <see cref="IWorkVisualFileEdit"/> and <see cref="IFileEdit"/> VS file edit services for the SIM application.
	/// </summary>
	[Export(typeof(IWorkVisualFileEdit)), Export(typeof(IFileEdit))]
	public class SimFileEdit : WorkVisualFileEdit
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="editorEnvironment">The editor environment.</param>
		[ImportingConstructor]
		public SimFileEdit([Import] ISimEditorEnvironment editorEnvironment) : base(editorEnvironment.FileAccess, editorEnvironment)
		{
		}
	}
}
