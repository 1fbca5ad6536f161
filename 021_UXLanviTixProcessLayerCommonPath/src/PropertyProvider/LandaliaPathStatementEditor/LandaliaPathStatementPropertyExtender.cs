/*
 * A MEF export that adds smoothing rows to the extendable property box of a path statement. An
 * invalid or null object gets a single info-box row instead. A defeated statement gets no rows at
 * all.
 */
using global::LanviTix.Properties;
using global::TelveVo.UX.Shared;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Common.General.Extensions;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using Resources = UX.LanviTix.ProcessLayer.Common.Path.Properties.Resources;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyProvider.LandaliaPathStatementEditor
{
    [Export(typeof(IPropertyExtender))]
    public class LandaliaPathStatementPropertyExtender : IPropertyExtender
    {
        public bool CanHandle(object selectedObject)
        {
            return selectedObject is ILandaliaPathStatement;
        }

        public void Extend(object selectedObject, IExtendablePropertyBox propertyBox)
        {
            if (selectedObject == null || !selectedObject.IsNotNullAndIsValid())
            {
                propertyBox.Properties.Add(PropertyDescriptorMetadata.UseInfoBox(
                    PropertySetup.For("LandaliaPathStatementPropertyExtender", () => Resources.ObjectNotValid),
                    InfoTextStyle.Information));
                return;
            }

            // CheckIsDefeated here returns an object rather than a bool. Any non-null result stops
            // the method before smoothing rows are added.
            var decorators = (selectedObject as ILandaliaPathStatement).CheckIsDefeated();
            if (decorators != null)
                return;

            GetSmoothingProperties(selectedObject).ForEach(x => propertyBox.Properties.Add(x));
        }

        private IEnumerable<IPropertyDescriptor> GetSmoothingProperties(object selectedObject)
        {
            // A new SmoothingPropertyProvider is created on each call, so the rows always reflect
            // the object passed in.
            var smoothingPropertyProvider =
                new SmoothingPropertyProvider((ILandaliaPathStatement) selectedObject);

            return smoothingPropertyProvider.GetProperties();
        }


        /// <summary>
        /// Fixed at 10, the same value the resolver for this statement type uses.
        /// </summary>
        public int Priority { get; } = 10;
    }
}
