/*
 * Exposes the trim start and trim end distances, in millimetres, to both teach views. Both entries
 * come from the shared TeachProperties table, looked up by name. The Expert view places them in
 * the trim-parameter category, while the Quick view shows the same two entries with no category
 * set. The base visibility class is given PathTrimmer as the relevant snapper stage type.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
    using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
    using UX.LanviTix.ProcessLayer.Shared;

    using global::LanviTix.Properties;

    using KR = Path.Properties.Resources;

    /// <summary>
    /// PropertyProvider for the Trim-Parameters
    /// </summary>
    [Export(typeof(IPathTeachPropertyProvider))]
    public class TrimParameterPropertyProvider : PathTeachPropertyProviderVisibility
                                               , IPathTeachPropertyProvider
    {
        #region Public Methods

        /// <summary>
        /// Unlike the providers that return nothing for Quick, this one yields the same two trim
        /// entries for both views.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
#pragma warning disable IDE1006 // Naming Styles
                    {
                        return this.GetQuickProperties();
                    }
                case PathTeachViewKind.Expert:
                    {
                        return this.GetExpertProperties();
                    }
                default:
                    // Any enum value other than Quick or Expert ends up here.
                    throw new NotSupportedException(
                                                    $"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }
        }

        #endregion Public Methods

        #region Properties

        /// <summary>
        /// Handed to the PathTeachPropertyProviderVisibility base, which ties this provider's
        /// visibility to the PathTrimmer stage.
        /// </summary>
        public override Type RelevantSnapperStageType =>
            typeof(PathTrimmer);

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Each enumeration wraps the same shared trim properties in new descriptors. First throws
        /// InvalidOperationException if no key carries the expected name.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            yield return PropertySetup
                         .For(
                              TeachProperties.Instance.Properties
                                             .Keys.First(
                                                         p => p.Name == SnapperPropertyNames.TRIMSTART))
                         .WithDisplayName(KR.TrimStart)
                         .WithCategory(PathTeachCategory.TrimParameters)
                         .SetUnit("mm");

            // Same setup as trim start, so the two entries appear together in one category with
            // the same unit.
            yield return PropertySetup
                         .For(
                              TeachProperties.Instance.Properties
                                             .Keys.First(
                                                         p => p.Name == SnapperPropertyNames.TRIMEND))
                         .WithDisplayName(KR.TrimEnd)
                         .WithCategory(PathTeachCategory.TrimParameters)
                         .SetUnit("mm");
        }

        /// <summary>
        /// Matches the Expert list except that WithCategory is not called.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetQuickProperties()
        {
            yield return PropertySetup
                         .For(
                              TeachProperties.Instance.Properties
                                             .Keys.First(
                                                         p => p.Name == SnapperPropertyNames.TRIMSTART))
                         .WithDisplayName(KR.TrimStart)
                         .SetUnit("mm");

            yield return PropertySetup
                         .For(
                              TeachProperties.Instance.Properties
                                             .Keys.First(
                                                         p => p.Name == SnapperPropertyNames.TRIMEND))
                         .WithDisplayName(KR.TrimEnd)
                         .SetUnit("mm");
        }

        #endregion Private Methods
    }
}
