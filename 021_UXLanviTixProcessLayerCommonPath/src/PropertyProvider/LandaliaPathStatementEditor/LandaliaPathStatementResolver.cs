/*
 * A MEF export, registered both as a property resolver and as a defeatable editor for path
 * statements. It returns a disabled-statement box when the statement is defeated and a
 * LandaliaPathStatementPropertyBox otherwise.
 */
using global::LanviTix.Properties;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Common.General.PropertyProvider;
using UX.LanviTix.ProcessLayer.Common.General.ViewModels;
using UX.LanviTix.ProcessLayer.Common.General.Extensions;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UXAddOn.ProcessLayer.Properties;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider.LandaliaPathStatementEditor
{
    [Export(typeof(IPropertyResolver))]
    [Export(typeof(IDefeatablePropertyEditor))]
    public class LandaliaPathStatementResolver : IPropertyResolver, IDefeatablePropertyEditor
    {
        /// <summary>
        /// Written as an out value by each IsDefeated call, so it holds the result for the most
        /// recently checked object, and the instance keeps that state between calls.
        /// </summary>
        private string nameOfDisabledAddOn;

        /// <summary>
        /// When the last check left no name, the process-layer add-on name from resources is shown
        /// instead.
        /// </summary>
        public string NameOfDisabledAddOn => nameOfDisabledAddOn ?? Resources.ProcessLayerAddOnName;

        public bool IsDefeated(object obj)
        {
            return (obj as ILandaliaPathStatement).CheckIsDefeated(out nameOfDisabledAddOn);
        }

        public bool CanHandle(object selectedObject)
        {
            return selectedObject is ILandaliaPathStatement;
        }

        public IPropertyBox GetProperties(object selectedObject)
        {
            // IsDefeated runs first, so NameOfDisabledAddOn below reflects this same object.
            if (IsDefeated(selectedObject))
                return new DisabledStatementPropertyBox(NameOfDisabledAddOn);
            else
                return new LandaliaPathStatementPropertyBox((ILandaliaPathStatement) selectedObject);
        }

        public int Priority { get; } = 10;
    }
}
