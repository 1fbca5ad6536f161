/*
 * Draws other collision-free snapper results as half-transparent paths on top of the base
 * visualizer's geometry. UpdateVisualization reads the shared ICollisionFreeSnapperProperties from
 * the IoC container. It stops unless the Attempts property has both allowed values and a selected
 * value. It then draws the attempts that are not selected in dark gray when ShowAllAttempts is on,
 * and the allowed solutions in dark green when the show-all-solutions property is true. It also
 * draws the current value of the all-solutions property in green-yellow. Each path is built by
 * joining the positions of all segments of one SnapperSegmentCache into a single list.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.Providers;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers
{
  public class CollisionFreeResultVisualizer : SnapperPipelinePathVizualizerBase
  {
    protected override void UpdateVisualization()
    {
      var freeSnapperProperties = Caliburn.Micro.IoC.Get<ICollisionFreeSnapperProperties>();
      // Without a selected attempt nothing at all is drawn, not even the solutions handled further
      // down.
      if (freeSnapperProperties?.Attempts?.AllowedValues == null || freeSnapperProperties.Attempts.Value == null)
      {
        return;
      }
      HandleShowAllAttempts(freeSnapperProperties);
      HandleShowAllSolutions(freeSnapperProperties);
    }

    private void HandleShowAllAttempts(ICollisionFreeSnapperProperties freeSnapperProperties)
    {
      if (!(bool)freeSnapperProperties.ShowAllAttempts.Value)
      {
        return;
      }

      var allSnapperCaches =
          freeSnapperProperties.Attempts.AllowedValues
              .Select(x => x.Value as SnapperSegmentCache)
          .Where(cache => cache?.SnapperSegments != null && cache != freeSnapperProperties.Attempts.Value);

      foreach (var cache in allSnapperCaches)
      {
        var cachedPathBuilder = new PathGeometryBuilder(cache.SnapperSegments.SelectMany(x => x.Positions).ToList<IPosition>(), Brushes.DarkGray.Color);
        cachedPathBuilder.Transparency = 0.5;
        GeometryModel3D.AddRange(cachedPathBuilder.Geometries);
      }
    }

    private void HandleShowAllSolutions(ICollisionFreeSnapperProperties freeSnapperProperties)
    {
      // Both properties are found by name in AllProperties. If the solutions property is missing,
      // nothing is drawn, even when show-all-solutions is on.
      var showAllSolutions = freeSnapperProperties.AllProperties.FirstOrDefault(x => x.Name == CollisionFreePropertyProvider.ShowAllSolutionsPropertyName);
      var allAttempts = freeSnapperProperties.AllProperties.FirstOrDefault(x => x.Name == CollisionFreePropertyProvider.AllSolutionsPropertyName);
      if (allAttempts == null)
      {
        return;
      }

      if (showAllSolutions?.Value is true)
      {
        VisualizeSolutions(allAttempts);
      }

      // This cache is drawn whether or not show-all-solutions is set. It is added after the dark
      // green paths, so it comes last in the geometry.
      var cache = allAttempts.Value as SnapperSegmentCache;
      if (cache?.SnapperSegments == null)
      {
        return;
      }

      var exactCachedPath = new PathGeometryBuilder(cache?.SnapperSegments.SelectMany(x => x.Positions).ToList<IPosition>(), Brushes.GreenYellow.Color);
      exactCachedPath.Transparency = 0.5;
      GeometryModel3D.AddRange(exactCachedPath.Geometries);
    }

    private void VisualizeSolutions(IProperty allSolutions)
    {
      var allSnapperCaches = allSolutions.AllowedValues
        .Select(x => x.Value as SnapperSegmentCache)
        .Where(y => y?.SnapperSegments != null);

      foreach (var snapper in allSnapperCaches)
      {
        var cachedPathBuilder = new PathGeometryBuilder(snapper.SnapperSegments.SelectMany(x => x.Positions).ToList<IPosition>(), Brushes.DarkGreen.Color);
        cachedPathBuilder.Transparency = 0.5;
        GeometryModel3D.AddRange(cachedPathBuilder.Geometries);
      }
    }
  }
}
