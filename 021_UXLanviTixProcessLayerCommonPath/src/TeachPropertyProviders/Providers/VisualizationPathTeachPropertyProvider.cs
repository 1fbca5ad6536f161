/*
 * Lists seven display toggles for the Expert teach view, all in the visualization category; the
 * Quick view gets none. Each entry is looked up by name among the shared TeachProperties keys,
 * using the TeachProperties name constants. The descriptors are yielded in a fixed order: original
 * path, new path, new-path position frames, surface normals, tool, old path and RCS visualization.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using TeachEnhancements;

    using global::LanviTix.Properties;

    using KR = Path.Properties.Resources;

    /// <summary>
    /// Exported as an IPathTeachPropertyProvider so the MEF composition container can pick it up
    /// alongside the other providers.
    /// </summary>
    [Export(typeof(IPathTeachPropertyProvider))]
    public class VisualizationPathTeachPropertyProvider : IPathTeachPropertyProvider
    {
        #region Public Methods

        /// <summary>
        /// Quick returns an empty sequence and Expert returns the lazy toggle list; any other value
        /// throws NotSupportedException.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
#pragma warning disable IDE1006 // Naming Styles
                    {
                        return Enumerable.Empty<IPropertyDescriptor>();
                    }
                case PathTeachViewKind.Expert:
                    {
                        return this.GetExpertProperties();
                    }
                default:
                    throw new System.NotSupportedException(
                                                           $"{viewKind} was not expected as value of {nameof(PathTeachViewKind)}");
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Lazy: each key lookup and descriptor is created only when the caller reaches it, and
        /// Enumerable.First throws InvalidOperationException at that point if the name is absent.
        /// </summary>
        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            // Every descriptor wraps a shared TeachProperties entry, so toggling it here changes
            // the value that every other holder of that entry sees.
            yield return PropertySetup
                         .For(TeachProperties.Instance.Properties
                                             .Keys.First(p => p.Name == TeachProperties.ShowOriginalPath))
                         .WithDisplayName(KR.ShowOriginalPath)
                         .WithCategory(PathTeachCategory.VisualizationParameters);

            yield return PropertySetup
                         .For(TeachProperties.Instance.Properties
                                             .Keys.First(p => p.Name == TeachProperties.ShowNewPath))
                         .WithDisplayName(KR.ShowNewPath)
                         .WithCategory(PathTeachCategory.VisualizationParameters);

            yield return PropertySetup
                         .For(TeachProperties.Instance.Properties
                                             .Keys.First(p => p.Name == TeachProperties.ShowNewPathPositionFrames))
                         .WithDisplayName(KR.ShowNewPathPositionFrames)
                         .WithCategory(PathTeachCategory.VisualizationParameters);

            yield return PropertySetup
                         .For(TeachProperties.Instance.Properties
                                             .Keys.First(p => p.Name == TeachProperties.ShowSurfaceNormals))
                         .WithDisplayName(KR.ShowSurfaceNormals)
                         .WithCategory(PathTeachCategory.VisualizationParameters);

            yield return PropertySetup
                         .For(TeachProperties.Instance.Properties
                                             .Keys.First(p => p.Name == TeachProperties.ShowTool))
                         .WithDisplayName(KR.ShowTool)
                         .WithCategory(PathTeachCategory.VisualizationParameters);

            yield return PropertySetup
                         .For(TeachProperties.Instance.Properties
                                             .Keys.First(p => p.Name == TeachProperties.ShowOldPath))
                         .WithDisplayName(KR.ShowOldPath)
                         .WithCategory(PathTeachCategory.VisualizationParameters);

            // Last toggle in the list; an entry added after it appears after RCS visualization in
            // the order the descriptors are yielded.
            yield return PropertySetup
                         .For(TeachProperties.Instance.Properties
                                             .Keys.First(p => p.Name == TeachProperties.UseRcsVisualization))
                         .WithDisplayName(KR.UseRcsVisualization)
                         .WithCategory(PathTeachCategory.VisualizationParameters);
        }

        #endregion Private Methods
    }
}
