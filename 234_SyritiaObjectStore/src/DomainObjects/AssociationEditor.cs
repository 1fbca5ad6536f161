using System.Drawing.Design;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Property grid editor of an association; associations are edited in the structure views, so it shows no dialog.
	/// </summary>
	public class AssociationEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}
	}
}
