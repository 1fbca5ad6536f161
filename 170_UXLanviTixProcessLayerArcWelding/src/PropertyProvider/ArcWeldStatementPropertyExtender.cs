/*
 * Exports a property extender that adds a how-to entry at the top of the property box for a
 * selected arc-weld statement. The entry wraps a HowToData object. Its image path is resolved
 * relative to the assembly, and its tooltip and description come from the arc-weld resources. The
 * entry goes into the approach/depart how-to category and is shown with the how-to editor.
 */
namespace UX.LanviTix.ProcessLayer.ArcWelding.PropertyProvider
{
    using System.ComponentModel.Composition;

    using global::LanviTix.Properties;
    using global::LanviTix.Properties.Editors.HowTo.Data;
    using global::LanviTix.Properties.Editors.HowTo.Extensions;
    using global::LanviTix.Utils.Utilities;

    using UX.LanviTix.ProcessLayer.ArcWelding.ProgramEditorEnhancements;

    using TelveVo.UX.Shared;

    [Export(typeof(IPropertyExtender))]
    public class ArcWeldStatementPropertyExtender : IPropertyExtender
    {
        public bool CanHandle(object selectedObject) => selectedObject is ArcWeldStatement;

        public int Priority => 10;

        public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
        {
            // Extend does not repeat the type check from CanHandle; it only returns without change
            // for a null box or a null selection.
            if (propertyBox is null || selectedObject is null)
            {
                return;
            }

            var howToData = this.CreateHowToData();

            // Index 0 puts the how-to entry before every property already in the box.
            propertyBox.Properties.Insert(
                0,
                PropertySetup.For(new UxProperty<IHowToData> { Name = "HowToUse", Value = howToData })
                    .WithCategory(Common.General.Properties.Resources.ApproachDepartHowToUse)
                    .UseHowTo());
        }

        /// <summary>
        /// A new HowToData is built on each Extend call, so entries from different property boxes
        /// share no instance.
        /// </summary>
        private HowToData CreateHowToData() => new HowToData
                                                   {
                                                       HowToImagePath = PathHelper.GetIconPathAbsolute(
                                                           this.GetType(),
                                                           "TeachView/HowToView/welding_transparent.png"),
                                                       HowToToolTip =
                                                           Properties.Resources.ArcWeldViewDescriptionTooltip,
                                                       HowToDescription =
                                                           Properties.Resources.ArcWeldViewHelpDescription
                                                   };
    }
}
