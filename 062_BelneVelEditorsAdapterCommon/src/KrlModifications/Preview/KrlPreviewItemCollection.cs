/*
 * Holds the preview items and resolves a visual line to the first item whose segments contain it,
 * or null.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Preview
{
	using System.Collections.Generic;
	using System.Linq;

	using ICSharpCode.AvalonEdit.Rendering;

	internal class KrlPreviewItemCollection : List<KrlPreviewItem>
	{
		public KrlPreviewItemVisualInfo GetVisualInfo(VisualLine line)
		{
			return this.Select(p => p.GetVisualInfo(line))
				.Where(l => l != null)
				.FirstOrDefault();
		}
	}
}
