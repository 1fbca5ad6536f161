/*
 * Provides a titled group for a scope statement with two rows: its title, and a button that starts
 * curve selection and teaching on the statement.
 */
using global::LanviTix.Properties;
using global::TelveVo.Create3D;
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using Resources = UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider.PathScopeStatementEditor
{
    public class SelectStatementProvider : IPropertyProvider
    {
        protected PropertyDescriptor<string> _titleProperty;

        public SelectStatementProvider(IStatement selectedObject)
        {
            ActiveObject = selectedObject;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The title row binds to the statement's TITLE property. A null statement gives a null
            // property to PropertySetup.For.
            var title = PropertySetup
                .For(
                    ((IPropertyContainer) ActiveObject)?.GetProperty(
                        EnhancedCustomScopeStatementBase.TITLE))
                .WithCategory(Resources.SelectStatementViewTitle)
                .WithDisplayName(
                    Resources.SelectStatementViewStatementTitle);

            yield return title;

            // The button's click handler is SelectCurve.
            yield return PropertyDescriptorMetadata
                .UseButton(
                    PropertySetup
                        .For(Resources.SelectStatementViewSelectButtonTitle, false),
                    onClick: SelectCurve)
                .WithCategory(Resources.SelectStatementViewTitle);
        }

        public IStatement ActiveObject { get; set; }

        public void SelectCurve()
        {
            (ActiveObject as IPathProcessScopeStatement)
                ?.SelectAndTeachPathStatement();
        }
    }
}
