/*
 * Builds WorkVisual's online work factory from a configuration object. The constructor turns each
 * configured filter entry into a filter instance and registers a deferred factory for the node
 * factory list, so that list is built only when the container resolves it. CreateIconManager
 * extends the base icon manager with the configured images, and CreateMessageBox supplies the
 * WorkVisual message box. Types are named by string, found with Type.GetType and created through
 * the container; entries that cannot be resolved are skipped, so one bad entry does not stop the
 * others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnlineWorkVisual
{
  /// <summary>
  /// The online work's factory in WorkVisual: the repositories below the configured root, the
  /// configured filters, node factories (by priority) and file icons, and WorkVisual's message box.
  /// </summary>
  public class WorkOnlineFactoryWorkVisual : WorkOnlineFactory
  {
    /// <summary>
    /// Kept because CreateIconManager and the node factory registration read it after construction.
    /// </summary>
    private readonly IWorkOnlineFactoryConfiguration configuration;

    /// <summary>
    /// Initializes a new instance of the <see cref="WorkOnlineFactoryWorkVisual"/> class.
    /// </summary>
    /// <param name="container">The component's container.</param>
    /// <param name="configuration">The component's configuration.</param>
    public WorkOnlineFactoryWorkVisual(IContainer container, IWorkOnlineFactoryConfiguration configuration)
      : base(container, configuration.RepositoriesRootPath)
    {
      // The base call has already read RepositoriesRootPath, so a null configuration fails there
      // with a NullReferenceException before this line runs.
      this.configuration = configuration;
      // A null filter list gives no filters; instances are added in configuration order, and
      // entries that yield null are dropped.
      foreach (RepositoryFilter filter in configuration.Filters ?? new List<RepositoryFilter>())
      {
        IRepositoryFilter instance = this.CreateFilter(filter);
        if (instance != null)
          this.Filters.Add(instance);
      }

      // The tree manager resolves the node factories as one list; the higher priority comes first.
      this.Container.Register<IList<INodeFactory>>(c => this.CreateNodeFactories());
    }

    /// <inheritdoc />
    public override IMessageBox CreateMessageBox()
    {
      return new WorkVisualMessageBox();
    }

    /// <inheritdoc />
    public override IWorkOnlineIconManager CreateIconManager()
    {
      // The configured icons are added on top of what the base manager already registers.
      IWorkOnlineIconManager iconManager = base.CreateIconManager();
      foreach (RegisteredIcon icon in this.configuration.RegisteredIcons ?? new List<RegisteredIcon>())
      {
        // Each icon has its own try, so a bad URI or unreadable image is logged and the remaining
        // icons are still registered.
        try
        {
          BitmapImage image = new BitmapImage(new Uri(icon.Uri, UriKind.RelativeOrAbsolute));
          // One icon may register the same image for an extension and for a pattern; with neither
          // set, the image is loaded but not used.
          if (!string.IsNullOrEmpty(icon.Extension))
            iconManager.RegisterImageForExtension(icon.Extension, image);
          if (!string.IsNullOrEmpty(icon.Pattern))
            iconManager.RegisterImageForPattern(icon.Pattern, image);
        }
        catch (Exception ex)
        {
          DebugLogger.WriteError(ex, "Icon " + icon.Uri + " could not be registered");
        }
      }

      return iconManager;
    }

    private IRepositoryFilter CreateFilter(RepositoryFilter filter)
    {
      // Type.GetType finds types outside the calling assembly and the core library only when the
      // name is assembly-qualified; otherwise it returns null and the filter is skipped with a log
      // entry.
      Type type = Type.GetType(filter.Type);
      if (type == null)
      {
        DebugLogger.WriteError(DebugLogger.DefaultCategory, "Repository filter type " + filter.Type + " not found");
        return null;
      }

      // A type that does not implement IRepositoryFilter gives null here and is dropped without a
      // log entry.
      IRepositoryFilter instance = this.Container.Create(type) as IRepositoryFilter;
      if (instance == null)
        return null;
      // Each parameter is passed to the instance separately, in configured order; a null list
      // passes none.
      foreach (Parameter parameter in filter.Parameters ?? new Parameter[0])
        instance.Initialize(parameter.Name, parameter.Value);
      return instance;
    }

    /// <summary>
    /// Runs each time the container resolves the list, building new instances from the current
    /// configuration.
    /// </summary>
    private IList<INodeFactory> CreateNodeFactories()
    {
      List<INodeFactory> factories = new List<INodeFactory>();
      // OrderByDescending is stable, so equal priorities keep configuration order: priorities 1,
      // 5, 5 give the first 5, then the second 5, then 1.
      foreach (NodeFactory nodeFactory in (this.configuration.NodeFactories ?? new List<NodeFactory>()).OrderByDescending(f => f.Priority))
      {
        Type type = Type.GetType(nodeFactory.Type);
        // A missing type and a type that is not an INodeFactory both end up null and are logged
        // the same way.
        INodeFactory instance = type == null ? null : this.Container.Create(type) as INodeFactory;
        if (instance == null)
        {
          DebugLogger.WriteError(DebugLogger.DefaultCategory, "Node factory " + nodeFactory.Type + " could not be created");
          continue;
        }

        factories.Add(instance);
      }

      return factories;
    }
  }
}
