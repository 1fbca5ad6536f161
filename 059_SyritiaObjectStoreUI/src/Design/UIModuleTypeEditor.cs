/*
 * Modal editor for module-type values: it creates a ModuleTypeForm, assigns the value as
 * IModuleType (null if the cast fails), shows the dialog and returns the original value, so the
 * property keeps the same reference.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Syritia.ObjectStoreUI.Design
{
    /// <summary>
    /// UITypeEditor udvidelse til ModuleType objekter
    /// </summary>
    public class UIModuleTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Controls.ModuleTypeForm frmModuleType = new Controls.ModuleTypeForm();
            frmModuleType.ModuleType = value as ObjectStore.Model.IModuleType;

            frmModuleType.ShowDialog();

            return value;
        }

    }
}
