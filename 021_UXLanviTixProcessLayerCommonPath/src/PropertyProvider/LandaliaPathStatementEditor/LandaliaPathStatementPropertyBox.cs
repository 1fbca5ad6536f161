/*
 * Builds the property rows shown for a path statement: a title, a teach button, a clear button,
 * and then the tool-base rows taken from the statement's position statements. The constructor
 * subscribes to the statement's SelectCurveCompletedEvent. That event, or a clear, raises
 * PropertyCollectionChanged on the UI thread so the host can ask GetProperties for fresh rows.
 * Disposal removes the subscription and drops the statement reference, so the box should not be
 * used after it is disposed.
 */
using global::LanviTix.Properties;
using global::LanviTix.Utils.Disposables;
using global::TelveVo.Create3D;
using System;
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Common.General.Extensions;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.PropertyProvider;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using Resources = UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider.LandaliaPathStatementEditor
{
    public class LandaliaPathStatementPropertyBox : Disposable, IPropertyBox
    {
        private ILandaliaPathStatement activeObject;

        public LandaliaPathStatementPropertyBox(ILandaliaPathStatement selectedObject)
        {
            activeObject = selectedObject;
            // An invalid or null statement is kept but never subscribed to, so this box will not
            // refresh itself after a curve selection on it.
            if (!activeObject.IsNotNullAndIsValid())
                return;
            // Removing before adding keeps this instance's handler attached at most once to the
            // statement's event.
            activeObject.SelectCurveCompletedEvent -= SelectCurveCompleted;
            activeObject.SelectCurveCompletedEvent += SelectCurveCompleted;
        }

        public event System.EventHandler PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // An invalid object still gets every row below, with the info box shown first; a missing
            // object gets only the info box.
            if (!activeObject.IsNotNullAndIsValid())
                yield return
                    PropertyDescriptorMetadata
                        .UseInfoBox(
                            PropertySetup.For("info",
                                () => Resources.ObjectNotValid),
                            InfoTextStyle.Information);

            if (activeObject == null)
                yield break;

            // The title row binds directly to the statement's "Title" property, so edits go
            // straight to the statement.
            yield return
                PropertySetup
                    .For(TitleProperty)
                    .WithDisplayName(Shared.Properties.Resources.Title)
                    .WithGroup(
                        Resources.Path);

            yield return
                PropertyDescriptorMetadata
                    .UseButton(
                        PropertySetup.For<string>(LandaliaPathStatement.SELECTCURVE),
                        () =>
                        {
                            // No refresh is raised here; the rows update when
                            // SelectCurveCompletedEvent later reports this statement as the
                            // sender.
                            activeObject.TeachPath();
                            return;
                        })
                    .WithDisplayName(Resources.TeachButton);

            yield return
                PropertyDescriptorMetadata
                    .UseButton(
                        PropertySetup.For<string>(LandaliaPathStatement.CLEARCURVE),
                        ClearPath)
                    .WithDisplayName(
                        Resources.ClearButton);

            // The position statements are copied into a list before being passed to the tool-base
            // provider. Only rows that are AdaptablePropertyDescriptor get the approach/depart
            // tool-base category; any other row is passed through unchanged.
            foreach (var property in new ToolBasePropertyProvider(
                    activeObject.PositionStatments.ToList()).GetProperties())
            {
                if (property is AdaptablePropertyDescriptor adaptablePropertyDescriptor)
                    adaptablePropertyDescriptor.WithCategory(
                        Common.General.Properties.Resources
                            .ApproachDepartStatementToolBase);
                yield return property;
            }
        }

        /// <summary>
        /// A null statement yields null. A statement that is not an IPropertyContainer makes the
        /// cast throw InvalidCastException.
        /// </summary>
        private IProperty TitleProperty =>
            ((IPropertyContainer) activeObject)?.GetProperty("Title");

        protected void ClearPath()
        {
            activeObject.ClearPath();
            // Clearing raises no event from the statement, so the change notice is sent directly.
            NotifyOfPropertyChange();
        }

        protected override void DisposeUnmanagedResources()
        {
            // The check is needed because the constructor accepts a null statement.
            if (activeObject != null)
                activeObject.SelectCurveCompletedEvent -= SelectCurveCompleted;

            activeObject = null;
        }

        protected virtual void NotifyOfPropertyChange()
        {
            // Execute.OnUIThread from Caliburn.Micro runs the handlers on the UI thread whichever
            // thread reports the change.
            Caliburn.Micro.Execute.OnUIThread(() =>
            {
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        protected void SelectCurveCompleted(object sender, EventArgs e)
        {
            // The comparison is by reference, so events from any other statement sharing this
            // handler path are ignored.
            if (sender is ILandaliaPathStatement landaliaPathStatement && landaliaPathStatement == activeObject)
                NotifyOfPropertyChange();
        }
    }
}
