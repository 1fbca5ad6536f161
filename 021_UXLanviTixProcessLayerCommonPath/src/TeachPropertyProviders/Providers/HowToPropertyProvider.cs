/*
 * Adds a single "how to use" help entry to the quick path teach view and contributes nothing to
 * the expert view. It is exported as an IPathTeachPropertyProvider, like the other teach property
 * providers. The entry wraps a HowToData of description, image and tooltip in a UxProperty named
 * "HowToUse" and marks it for the how-to editor.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Properties;
using LanviTix.Properties.Editors.HowTo.Data;
using LanviTix.Properties.Editors.HowTo.Extensions;
using LanviTix.Utils.Utilities;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using TelveVo.UX.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers;

/// <summary>
/// Allows modification of glue/weld path views.
/// </summary>
[Export(typeof(IPathTeachPropertyProvider))]
public class HowToPropertyProvider : IPathTeachPropertyProvider
{   
    #region Methods
    /// <inheritdoc/>
    public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
    {
        switch (viewKind)
        {
            case PathTeachViewKind.Quick:
                return GetQuickProperties();
            case PathTeachViewKind.Expert:
                // The expert view gets an empty sequence rather than an exception, so callers can
                // merge all providers for either view kind.
                return Enumerable.Empty<IPropertyDescriptor>();
            default:
                throw new System.NotSupportedException($"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
        }
    }

    private IEnumerable<IPropertyDescriptor> GetQuickProperties()
    {
        // The image path is anchored to VisualizationPathTeachPropertyProvider's type, not this
        // class. A new HowToData is built on each enumeration.
        HowToData data = new ()
        {
            HowToDescription = Properties.Resources.SelectCurveHowToUseDescription,
            HowToImagePath = PathHelper.GetIconPathAbsolute(typeof(VisualizationPathTeachPropertyProvider), "TeachView/HowToView/welding_transparent.png"),
            HowToToolTip = Properties.Resources.SelectCurveHowToUseToolTip,
        };

        yield return PropertySetup.For(new UxProperty<IHowToData> { Name = "HowToUse", Value = data })
                                  .WithCategory(PathTeachCategory.HowToUse)
                                  .UseHowTo();
    }
    #endregion
}
