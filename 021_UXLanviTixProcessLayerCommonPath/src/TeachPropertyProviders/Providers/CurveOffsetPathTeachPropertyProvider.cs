/*
 * Supplies the curve-offset property descriptors for the path teach views and is exported to the
 * composition container as an IPathTeachPropertyProvider. GetProperties picks a descriptor list
 * for the requested view kind. The expert view gets a full list of seven entries and the quick
 * view gets a shorter list of four. Each entry finds a teach property by name in the shared
 * TeachProperties key set. It then attaches a localized display name, an optional unit, the
 * pipeline stage it affects and, for the two angle entries, an illustration resolved through
 * GetPath.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.Properties;
using LanviTix.Properties.Editors.MultiExtendable.Extensions;
using LanviTix.Utils.Utilities;
using UX.LanviTix.ProcessLayer.Common.Path.Extensions;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.Shared;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers;

/// <summary>
/// Allows modification of glue/weld path views.
/// </summary>
[Export(typeof(IPathTeachPropertyProvider))]
public class CurveOffsetPathTeachPropertyProvider : IPathTeachPropertyProvider
{
    #region Methods
    /// <inheritdoc/>
    public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
    {
        // GetProperties is not an iterator, so an unknown view kind throws as soon as it is
        // called. The two branches return lazy iterators, so no property lookup runs until the
        // caller enumerates the result.
        switch (viewKind)
        {
            case PathTeachViewKind.Quick:
                return GetQuickProperties();
            case PathTeachViewKind.Expert:
                return GetExpertProperties();
            default:
                throw new System.NotSupportedException($"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
        }
    }

    /// <summary>
    /// Every expert entry is grouped under the CurveOffsetParameters category, and the entries
    /// appear in the order they are yielded.
    /// </summary>
    private IEnumerable<IPropertyDescriptor> GetExpertProperties()
    {
        // If no key has the expected name, First throws InvalidOperationException during
        // enumeration, not when GetProperties is called. Each new enumeration repeats every lookup
        // and builds fresh descriptors.
        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.ORIENTATIONALIGNMENT))
                                  .WithDisplayName(Properties.Resources.OrientationAlignment)
                                  .WithCategory(PathTeachCategory.CurveOffsetParameters)
                                  .WithRelevantStage(typeof(OrientationGenerator));

        // Normal, side and angle offsets all point to the OffsetCalculation stage. The offsets use
        // the unit "mm" and the angle uses "°".
        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.NORMALOFFSET))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurveOffsetNormalOffset)
                                  .WithCategory(PathTeachCategory.CurveOffsetParameters)
                                  .SetUnit("mm")
                                  .WithRelevantStage(typeof(OffsetCalculation));

        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.SIDEOFFSET))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurveOffsetSideOffset)
                                  .WithCategory(PathTeachCategory.CurveOffsetParameters)
                                  .SetUnit("mm")
                                  .WithRelevantStage(typeof(OffsetCalculation));

        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.ANGLEOFFSET))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurveOffsetAngleOffset)
                                  .WithCategory(PathTeachCategory.CurveOffsetParameters)
                                  .SetUnit("°")
                                  .WithRelevantStage(typeof(OffsetCalculation));

        // The push-pull and tool-rotation angles get an image as well as a unit. Both images are
        // resolved through the overridable GetPath.
        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.PUSHPULLANGLE))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurvePushPullAngle)
                                  .WithCategory(PathTeachCategory.CurveOffsetParameters)
                                  .SetUnit("°")
                                  .WithRelevantStage(typeof(OffsetCalculation))
                                  .ExtendWithImage(GetPath("TeachView/CurveOffsetView/stechend.svg"));

        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.TOOLROTATIONANGLE))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurveToolRotationAngle)
                                  .WithCategory(PathTeachCategory.CurveOffsetParameters)
                                  .SetUnit("°")
                                  .WithRelevantStage(typeof(OffsetCalculation))
                                  .ExtendWithImage(GetPath("TeachView/CurveOffsetView/-30.svg"));

        // PathAlignment is the only expert entry with no unit and no relevant stage.
        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.PathAlignment))
                                  .WithDisplayName(Properties.Resources.PathAlignment)
                                  .WithCategory(PathTeachCategory.CurveOffsetParameters);
    }

    /// <summary>
    /// The quick view shows four of the expert properties, with no category and in a different
    /// order. Here orientation alignment is tied to OffsetCalculation, while the expert view ties
    /// it to OrientationGenerator. Side and angle offsets and path alignment are left out.
    /// </summary>
    private IEnumerable<IPropertyDescriptor> GetQuickProperties()
    {
        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.ORIENTATIONALIGNMENT))
                                  .WithDisplayName(Properties.Resources.OrientationAlignment)
                                  .WithRelevantStage(typeof(OffsetCalculation));

        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.PUSHPULLANGLE))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurvePushPullAngle)
                                  .SetUnit("°")
                                  .WithRelevantStage(typeof(OffsetCalculation))
                                  .ExtendWithImage(GetPath("TeachView/CurveOffsetView/stechend.svg"));

        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.TOOLROTATIONANGLE))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurveToolRotationAngle)
                                  .SetUnit("°")
                                  .WithRelevantStage(typeof(OffsetCalculation))
                                  .ExtendWithImage(GetPath("TeachView/CurveOffsetView/-30.svg"));

        yield return PropertySetup.For(TeachProperties.Instance.Properties.Keys.First((p) => p.Name == SnapperPropertyNames.NORMALOFFSET))
                                  .WithDisplayName(Properties.Resources.PathTeachViewCurveOffsetNormalOffset)
                                  .SetUnit("mm")
                                  .WithRelevantStage(typeof(OffsetCalculation));
    }
    #endregion

    #region Methods (Helpers)
    /// <summary>
    /// Passes the runtime type from GetType(), not this class, so a derived provider's own type is
    /// what the path helper receives. Override this method to take images from somewhere else.
    /// </summary>
    protected virtual string GetPath(string relativePath)
    {
        return PathHelper.GetIconPathAbsolute(GetType(), relativePath);
    }
    #endregion
}
