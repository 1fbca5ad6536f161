/*
 * Modal property-grid editor: EditValue casts the value to IDomainObjectList (null on a failed
 * cast), shows it in a DomainObjectListForm dialog and hands back the original reference, so the
 * property keeps the same object.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;


namespace Syritia.ObjectStoreUI.Design
{

	public class UICompositionEditor : UITypeEditor
	{
		public UICompositionEditor(){}
		/// <summary>
		/// listType is not stored or used, so this behaves like the default constructor.
		/// </summary>
		public UICompositionEditor(Type listType){}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			Syritia.ObjectStoreUI.Controls.DomainObjectListForm frmDomainObjectList;
			frmDomainObjectList =  new Syritia.ObjectStoreUI.Controls.DomainObjectListForm(value as Syritia.ObjectStore.DomainObjects.IDomainObjectList);
			frmDomainObjectList.ShowDialog();

			return value;
		}
	}
}
