namespace BelneVel.MadaConfiguration.WorkVisual.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using JetBrains.Annotations;

  using BelneVel.CoreUtil.Logging;
  using BelneVel.Atoms;
  using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
  using BelneVel.MadaConfiguration.Connections;
  using Northwoods.GoXam.Model;

  /// <summary>
  /// The Model of an Node
  /// </summary>
  [DebuggerDisplay("DomainObject = {DomainObject}")]
  public abstract class NodeViewModel : GraphLinksModelNodeData<string>, IDisposable
  {
    /// <summary>
    /// The logger
    /// </summary>
    private static IOutputWindow logger;

    /// <summary>
    /// All connectors @class{string}, @class{List{Connector}} mapped by there name
    /// </summary>
    private Dictionary<string, IList<Connector>> connectors;

    /// <summary>
    /// Determines if the object is disposed.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// Determines if the node is highlighted.
    /// </summary>
    private bool isHighlighted;

    /// <summary>
    /// The tool tip image.
    /// </summary>
    private ImageSource tooltipImage;

    /// <summary>
    /// Initializes a new instance of the <see cref="NodeViewModel"/> class.
    /// </summary>
    /// <param name="connectionManager">The connection manager.</param>
    /// <param name="domainObject">The domain object.</param>
    protected NodeViewModel([NotNull] IMadaConnectionManager connectionManager, [NotNull] INamedDomainObject domainObject)
    {
      this.DomainObject = domainObject;
      this.ConnectionManager = connectionManager;
      // SetLocation reads DomainObject, so DomainObject must be assigned before it.
      this.SetLocation();
      this.Errors = new Dictionary<string, string>();
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="NodeViewModel" /> class.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    ~NodeViewModel()
    {
      this.Dispose(false);
    }

    /// <summary>
    /// Releases all resources used by this instance.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // After an explicit dispose the finalizer is skipped.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets the connection manager.
    /// </summary>
    /// <value>
    /// The connection manager.
    /// </value>
    public IMadaConnectionManager ConnectionManager { get; private set; }

    /// <summary>
    /// Gets the connectors.
    /// </summary>
    /// <value>
    /// The connectors.
    /// </value>
    public Dictionary<string, IList<Connector>> Connectors
    {
      get
      {
        if (this.connectors == null)
        {
          // Connectors are fetched and grouped on first access, then cached. Fresh data needs
          // MapConnectors to run again.
          this.MapConnectors(this.ConnectionManager.GetConnectors(this.DomainObject));
        }

        return this.connectors;
      }
    }

    /// <summary>
    /// Gets or sets the domain object.
    /// </summary>
    /// <value>
    /// The domain object.
    /// </value>
    public INamedDomainObject DomainObject { get; set; }

    /// <summary>
    /// Gets or sets the errors.
    /// </summary>
    /// <value>
    /// The errors.
    /// </value>
    public Dictionary<string, string> Errors { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance has errors.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance has errors; otherwise, <c>false</c>.
    /// </value>
    public bool HasErrors
    {
      get { return this.Errors.Count > 0; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has image.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance has image; otherwise, <c>false</c>.
    /// </value>
    public virtual bool HasImage
    {
      get { return false; }
    }

    /// <summary>
    /// Gets the node Key (<see cref="NodeViewModel"/> determined  by the Name of the <see cref="IDomainObject" /> (Guid if no <see cref="IDomainObject" /> is set))
    /// </summary>
    /// <value>
    /// The Nodeid.
    /// </value>
    public string Id
    {
      get
      {
        if (this.DomainObject == null)
        {
          return Guid.NewGuid().ToString();
        }

        return this.DomainObject.GetNodeId();
      }
    }

    /// <summary>
    /// Gets an Image to show up
    /// </summary>
    public virtual ImageSource Image
    {
      get { return null; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is highlighted.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is highlighted; otherwise, <c>false</c>.
    /// </value>
    public bool IsHighlighted
    {
      get
      {
        return this.isHighlighted;
      }

      set
      {
        // No event fires when the value is unchanged. Past this check the old value is always the
        // negation of the new one.
        if (this.isHighlighted == value)
        {
          return;
        }

        this.isHighlighted = value;
        this.RaisePropertyChanged("IsHighlighted", !value, value);
      }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name
    {
      get
      {
        return this.DomainObject.Name;
      }
    }

    /// <summary>
    /// Gets an Image to show up
    /// </summary>
    public virtual ImageSource ToolTipImage
    {
      // The image is created once per instance on first access.
      get { return this.tooltipImage ?? (this.tooltipImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Information.ico"))); }
    }

    /// <summary>
    /// Gets the logger.
    /// </summary>
    /// <value>
    /// The logger.
    /// </value>
    protected static new IOutputWindow Logger
    {
      // The new keyword hides an inherited Logger member. This logger writes to the same output
      // window name as ViewModelCreator.
      get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.CabinetConfigurationLayout")); }
    }

    /// <summary>
    /// Adds the error.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="message">The message.</param>
    public void AddError(string id, string message)
    {
      // The first message for a port id wins and later ones are dropped. No change notification is
      // raised here, so callers follow up with NotifyErrorsChanged.
      if (!this.Errors.ContainsKey(id))
      {
        this.Errors.Add(id, message);
      }

    }

    /// <summary>
    /// wHether the dedicated connector can be connect to the other connector
    /// </summary>
    /// <param name="fromPort">The from port.</param>
    /// <param name="other">The other.</param>
    /// <param name="toPort">To port.</param>
    /// <returns>
    ///   <c>true</c> if this instance can connect the specified port; otherwise, <c>false</c>.
    /// </returns>
    public virtual bool CanConnect(string fromPort, NodeViewModel other, string toPort)
    {
      // An unknown port on either node means no link, without asking the connection manager.
      if (!this.Connectors.ContainsKey(fromPort))
      {
        return false;
      }

      if (!other.Connectors.ContainsKey(toPort))
      {
        return false;
      }

      // Both sides are sorted by ConnectionId, so the connection manager receives the grouped
      // connectors in matching order. For example, a ServoBrake port yields BrakeLink before
      // ServoLink on both nodes.
      var mine = this.Connectors[fromPort].OrderBy(x => x.ConnectionId).ToList();
      var others = other.Connectors[toPort].OrderBy(x => x.ConnectionId).ToList();
      return this.ConnectionManager.CanConnect(mine, others);
    }

    /// <summary>
    /// Clears the errors.
    /// </summary>
    public void ClearErrors()
    {
      if (this.HasErrors)
      {
        this.Errors.Clear();
      }

      // The notification is raised even when there were no errors to clear.
      this.NotifyErrorsChanged();
    }

    /// <summary>
    /// Finds the name of the port (if the requested port does not exist with his name, it builds one with the portrole and cannelindex)
    /// </summary>
    /// <param name="portId">The port id.</param>
    /// <returns></returns>
    public string FindGroupedConnectors(string portId)
    {
      // A port id that is already a group key is returned as is. Otherwise each connector's own
      // name is tried: ActualPosition with role R on channel 2 is "ActualPosition/R/2" and
      // resolves to the group "Resolver/R/2". Returns null when nothing matches.
      foreach (var entry in this.Connectors)
      {
        if (portId.Equals(entry.Key))
        {
          return portId;
        }

        foreach (var conector in entry.Value)
        {
          // The channel index is formatted with invariant culture, the same way as the keys in
          // MapConnectors, so the names compare equal.
          var name = string.Format("{0}/{1}/{2}", conector.ConnectionId, conector.Role, conector.ChannelIndex.ToString(CultureInfo.InvariantCulture));
          if (name.Equals(portId))
          {
            return entry.Key;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <param name="portId">The port id.</param>
    /// <returns></returns>
    public string GetError(string portId)
    {
      if (this.Errors.ContainsKey(portId))
      {
        return this.Errors[portId];
      }

      return null;
    }

    /// <summary>
    /// Notifies the errors changed.
    /// </summary>
    public void NotifyErrorsChanged()
    {
      // The old value is passed as null, not as the previous state.
      this.RaisePropertyChanged("HasErrors", null, this.HasErrors);
    }

    /// <summary>
    /// Updates the icons.
    /// </summary>
    public virtual void UpdateIcons()
    {
    }

    /// <summary>Releases unmanaged and - optionally - managed resources.</summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (this.disposed)
      {
        return;
      }

      // This only marks the instance as disposed, and repeated calls return early. Overrides must
      // not touch managed objects when disposing is false, since that call comes from the
      // finalizer.
      this.disposed = true;
    }

    /// <summary>
    /// Maps the connectors.
    /// </summary>
    /// <param name="connectorsToMap">The connectors to map.</param>
    protected virtual void MapConnectors(IList<Connector> connectorsToMap)
    {
      this.connectors = new Dictionary<string, IList<Connector>>();
      foreach (var connection in connectorsToMap)
      {
        // By default each distinct ConnectionId, role and channel index forms its own port.
        var key = connection.ConnectionId + "/{0}/{1}";
        switch (connection.ConnectionId)
        {
          // Servo and brake links with the same role and channel share one ServoBrake port, and
          // the three resolver feedback ids share one Resolver port. One diagram link then stands
          // for the whole group.
          case "ServoLink":
          case "BrakeLink":
            key = "ServoBrake/{0}/{1}";
            break;
          case "ActualCommutation":
          case "ActualPosition":
          case "ActualVelocity":
            key = "Resolver/{0}/{1}";
            break;
        }

        // Role and channel index are filled in last, so groups stay split per role and channel.
        // For example, resolver connectors on channels 0 and 1 form two separate Resolver ports.
        key = string.Format(key, connection.Role, connection.ChannelIndex.ToString(CultureInfo.InvariantCulture));
        if (!this.connectors.ContainsKey(key))
        {
          this.connectors[key] = new List<Connector>();
        }

        this.connectors[key].Add(connection);
      }
    }

    /// <summary>
    /// Sets the location.
    /// </summary>
    private void SetLocation()
    {
      // Location is set only when both X and Y metadata exist. X alone leaves Location unchanged.
      if (this.DomainObject.PropertiesRoot.ContainsMetaData("X"))
      {
        double x = this.DomainObject.PropertiesRoot.GetMetaDataValue<double>("X");
        if (this.DomainObject.PropertiesRoot.ContainsMetaData("Y"))
        {
          double y = this.DomainObject.PropertiesRoot.GetMetaDataValue<double>("Y");

          this.Location = new Point(x, y);
        }
      }
    }
  }
}
