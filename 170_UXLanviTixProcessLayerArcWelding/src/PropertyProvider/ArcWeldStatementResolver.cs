/*
 * Exports a resolver that serves as both property resolver and defeatable editor for arc-weld
 * statements. When the arc-weld add-on setting exists but is disabled, the property box is a
 * disabled placeholder naming the add-on. Otherwise it is the path scope property box, with the
 * path tooltip and label taken from the resources.
 */
using System.ComponentModel.Composition;

using LanviTix.Properties;

using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.PropertyProvider;
using UX.LanviTix.ProcessLayer.Common.General.ViewModels;
using UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider.PathScopeStatementEditor;

namespace UX.LanviTix.ProcessLayer.ArcWelding.PropertyProvider
{
    using UX.LanviTix.ProcessLayer.ArcWelding.Utilities;

    [Export(typeof(IPropertyResolver))]
    [Export(typeof(IDefeatablePropertyEditor))]
    public class ArcWeldStatementResolver : IPropertyResolver, IDefeatablePropertyEditor
    {
        public string NameOfDisabledAddOn => Properties.Resources.ArcWeldAddOnName;

        /// <summary>
        /// The argument is ignored; the result depends only on the registered add-on setting and is
        /// false when none is registered.
        /// </summary>
        public virtual bool IsDefeated(object obj)
        {
            return IsEnabledHelper.CheckIsDefeated();
        }

        public bool CanHandle(object selectedObject) => selectedObject is ArcWeldStatement;

        public IPropertyBox GetProperties(object selectedObject)
        {
            if (this.IsDefeated(selectedObject))
            {
                return new DisabledStatementPropertyBox(this.NameOfDisabledAddOn);
            }

            // The cast relies on CanHandle having accepted the object; an object that does not
            // implement IStatement throws InvalidCastException here.
            return new PathScopeStatementPropertyBox((TelveVo.Create3D.IStatement)selectedObject)
                       {
                           PathDescription = Properties.Resources.PathSectionsViewPathTooltip,
                           PathDisplayName = Properties.Resources.PathSectionsViewPathLabel
                       };
        }

        public int Priority => 10;
    }
}
