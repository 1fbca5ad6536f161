/*
 * Resolves an icon for a domain object by checking which interfaces it implements and asking
 * ViewModelHelper for a matching image. The checks run in a fixed order and later matches
 * overwrite earlier ones. Whenever an image is found, a trace warning records the interface type
 * and the image hash code. The logger is created lazily on first use.
 */
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.CoreUtil.Logging;
using BelneVel.ToolBaseManagement.ViewModel;
using Syritia.Components;
using BelneVel.ToolBaseManagement.Merge.Compare;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  internal class ProjectToolBaseIconProvider : IToolBaseIconProvider {
    private ITraceLogger traceLogger;

    public ProjectToolBaseIconProvider([NotNull] ICommonResourceService2 resourceService) {
      // The resource service is required by the frame and TCP lookups, so a null service is
      // rejected here.
      if (resourceService == null)
        throw new System.ArgumentNullException(nameof(resourceService));
      ResourceService = resourceService;
    }

    public ITraceLogger TraceLogger => traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType(), true));

    public object GetIcon(INamedDomainObject candidate) {
      object img = null;

      if (candidate is IFrameTcpBaseReference tcpBase) {
        img = ViewModelHelper.GetImage(tcpBase, ResourceService);
      }

      if (candidate is IGeometricFrame geometricFrame) {
        img = ViewModelHelper.GetImage(geometricFrame, ResourceService);
      }

      if (candidate is IGeometricTcp geometricTcp) {
        img = ViewModelHelper.GetImage(geometricTcp, ResourceService);
      }

      // This check runs last, so for a candidate that is also a frame or TCP, the physical object
      // image wins. The physical object lookup does not use the resource service.
      var phx = candidate as IPhysicalObject;
      if (phx != null) {
        img = ViewModelHelper.GetImage(phx);
      }

      // A null candidate matches none of the checks, so img stays null and candidate is never
      // dereferenced here.
      if (img != null) {
        TraceLogger.Warning("{0} - {1}", candidate.InterfaceType.FullName, img.GetHashCode());
      }

      return img;
    }

    public ICommonResourceService2 ResourceService { get; }
  }
}
