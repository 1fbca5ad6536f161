namespace BelneVel.CellConfiguration.ViewModel
{
  using System;
  using System.Windows.Media;

  using BelneVel.WorkVisualCommonUI.GraphLinks;
  using BelneVel.CellConfiguration.Properties;

  using Northwoods.GoXam.Model;

  /// <summary>
  /// View model for a wire
  /// </summary>
  public class WireViewModel : GraphLinksModelLinkData<string, string>, IGraphLink, IDisposable
  {
    private readonly string id;
    private readonly NodeViewModel fromNode;
    private readonly NodeViewModel toNode;
    private readonly WireType type;
    bool disposed;

    /// <summary>
    /// Construct a WireViewModel instance
    /// </summary>
    /// <param name="fromNode">The first node for a connection.</param>
    /// <param name="toNode">The second node for a connection.</param>
    /// <param name="type">wire type</param>
    public WireViewModel(NodeViewModel fromNode, NodeViewModel toNode, WireType type)
    {
      // The id joins type and both node ids, for example "AttachedToFlange: A->B"; swapping the
      // ends gives a different id.
      this.id = string.Format("{0}: {1}->{2}", type, fromNode.Id, toNode.Id);
      this.fromNode = fromNode;
      this.toNode = toNode;
      this.type = type;
      // From and To hold node ids, which match the node keys, so the diagram can resolve the link
      // ends.
      this.From = fromNode.Id;
      this.To = toNode.Id;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="WireViewModel"/> class.
    /// </summary>
    ~WireViewModel()
    {
      // The finalizer passes false; the base Dispose(bool) does nothing, so this only matters for
      // subclasses.
      if (!this.disposed)
      {
        this.Dispose(false);
      }

      this.disposed = true;
    }

    /// <summary>
    /// Gets the Id.
    /// </summary>
    public string Id
    {
      get
      {
        return this.id;
      }
    }

    /// <summary>
    /// Gets the wire type.
    /// </summary>
    public WireType Type
    {
      get
      {
        return this.type;
      }
    }

    /// <summary>
    /// The explicit interface members return the same nodes as the typed FromNode and ToNode
    /// properties.
    /// </summary>
    IGraphNode IGraphLink.FromNode
    {
      get
      {
        return this.fromNode;
      }
    }

    IGraphNode IGraphLink.ToNode
    {
      get
      {
        return this.toNode;
      }
    }

    /// <summary>
    /// Gets the connection source.
    /// </summary>
    public NodeViewModel FromNode
    {
      get
      {
        return this.fromNode;
      }
    }

    /// <summary>
    /// Gets the connection target.
    /// </summary>
    public NodeViewModel ToNode
    {
      get
      {
        return this.toNode;
      }
    }

    /// <summary>
    /// Gets the stroke.
    /// </summary>
    public virtual Brush Stroke
    {
      get
      {
        // Only flange and mathematical coupling have their own colours; every other wire type is
        // dark gray.
        switch (this.Type)
        {
          case WireType.AttachedToFlange:
            return Brushes.Black;
          case WireType.CoupledMathematically:
            return Brushes.DarkGreen;
          default:
            return Brushes.DarkGray;
        }
      }
    }

    /// <summary>
    /// Gets the dash array for the stroke pattern.
    /// </summary>
    public virtual DoubleCollection StrokeDashArray
    {
      get
      {
        // An empty dash collection draws a solid line; subclasses can override it for a pattern.
        return new DoubleCollection(0);
      }
    }

    /// <summary>
    /// Gets the wire text.
    /// </summary>
    public virtual string WireText
    {
      get
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the wire text is visible.
    /// </summary>
    public bool IsWireTextVisible
    {
      get
      {
        // Text is shown only when a subclass returns non-empty WireText; the base class never
        // does.
        return !string.IsNullOrEmpty(this.WireText);
      }
    }

    /// <summary>
    /// Gets the stroke thickness.
    /// </summary>
    public double StrokeThickness
    {
      get
      {
        return 1;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is the to arrow visible.
    /// </summary>
    public bool IsToArrowVisible
    {
      get
      {
        // Only mathematically coupled wires show a direction arrow at the target end.
        return this.Type == WireType.CoupledMathematically;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is the from arrow visible.
    /// </summary>
    public bool IsFromCircleVisible
    {
      get
      {
        // Flange attachments mark the source end with a circle instead of an arrow.
        return this.Type == WireType.AttachedToFlange;
      }
    }

    /// <summary>
    /// Gets the wire type presentation.
    /// </summary>
    public string WireTypePresentation
    {
      get
      {
        // Argument order differs by type: controller-to-machine and flange texts pass the target
        // name first, the others pass the source name first.
        switch (this.Type)
        {
          case WireType.ControllerToMachine:
            return string.Format(Resources.ControllerToMachineConnection, this.ToNode.Name, this.FromNode.Name);
          case WireType.CoupledMathematically:
            return string.Format(Resources.CoupledMathematically, this.FromNode.Name, this.ToNode.Name);
          case WireType.AttachedToFlange:
          {
            // A robot on the target end of a flange wire uses a separate text from a tool.
            if (this.ToNode.IsRobot)
            {
              return string.Format(Resources.AttachedRobotToFlange, this.ToNode.Name, this.FromNode.Name);
            }

            return string.Format(Resources.AttachedToolToRobotFlange, this.ToNode.Name, this.FromNode.Name);
          }

          case WireType.SemaphoreToController:
            return string.Format(Resources.WorkspaceConnection, this.FromNode.Name, this.ToNode.Name);
          case WireType.SmartPadToController:
            // The shared pendant text takes no node names.
            return Resources.SharedPendant;
          default:
            // Wire types without a case here give an empty presentation and so an empty info text.
            return string.Empty;
        }
      }
    }

    /// <summary>
    /// Gets the information text.
    /// </summary>
    public virtual string InfoText
    {
      get
      {
        return this.WireTypePresentation;
      }
    }

    /// <summary>
    /// Gets the referenced object.
    /// </summary>
    public virtual object Object
    {
      get
      {
        // The wire returns itself as the referenced object; subclasses may return an underlying
        // model object instead.
        return this;
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // Repeated Dispose calls are ignored after the first.
      if (!this.disposed)
      {
        this.Dispose(true);
      }

      this.disposed = true;
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Converts an object into its string representation.
    /// </summary>
    /// <returns>
    /// A string that represents the current object or null if the object's type is null or the type does not override ToString.
    /// </returns>
    public override string ToString()
    {
      return this.Id;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> managed ressources are disposed.</param>
    protected virtual void Dispose(bool disposing)
    {
    }
  }
}
