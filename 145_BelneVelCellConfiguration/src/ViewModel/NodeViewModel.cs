namespace BelneVel.CellConfiguration.ViewModel
{
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;

  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;

  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.AtomsServices;
  using BelneVel.AtomsServices.ExtensionMethods;
  using BelneVel.WorkVisualCommonUI.GraphLinks;

  using Northwoods.GoXam.Model;

  /// <summary>
  /// View model for viewing an node item in the cell configuration diagram.
  /// </summary>
  public abstract class NodeViewModel : GraphLinksModelNodeData<string>, IGraphNode, IDisposable
  {
    #region Fields
    private bool disposed;

    private bool highlight;

    /// <summary>
    /// Location local to the diagram (i.e. not persisted).
    /// Used when there is no underlying domain object.
    /// </summary>
    private Point? localUserLocation;

    /// <summary>
    /// Opacity.
    /// </summary>
    private double opacity = 1.0;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="NodeViewModel" /> class.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="domainObject">The domain object.</param>
    protected NodeViewModel(CellConfigurationViewModel owner, INamedDomainObject domainObject)
    {
      // Owner is set even when there is no domain object, so it is available to every node.
      this.Owner = owner;
      // Without a domain object, Id and Key stay unset and DomainObject stays null, so Name and
      // ImageSource then read through a null reference, while UserLocation uses the local field.
      if (domainObject != null)
      {
        this.DomainObject = domainObject;
        this.DomainObject.PropertyChanged += this.OnPropertyChanged;

        // The key is the object's Path for an IObject, otherwise its hash code, so the same domain
        // object always gives the same key.
        this.Id = GetKey(domainObject);
        this.Key = this.Id;
      }
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="NodeViewModel"/> class.
    /// </summary>
    ~NodeViewModel()
    {
      // The finalizer passes false, so subclasses should release only unmanaged state on that
      // path.
      if (!this.disposed)
      {
        this.Dispose(false);
      }

      this.disposed = true;
    }

    /// <summary>
    /// Gets the domain object.
    /// </summary>
    public INamedDomainObject DomainObject { get; private set; }

    /// <summary>
    /// Gets the id.
    /// </summary>
    public string Id { get; protected set; }

    /// <summary>
    /// Gets the automation id.
    /// </summary>
    public virtual string AutomationId
    {
      get
      {
        return this.Id;
      }
    }

    /// <summary>
    /// Gets the device controller. May be null.
    /// </summary>
    public virtual IDeviceController DeviceController
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this node is enabled and can be selected or not.
    /// </summary>
    public virtual bool Enabled
    {
      get
      {
        return true;
      }
    }

    /// <inheritdoc />
    public bool Highlight
    {
      get
      {
        return this.highlight;
      }

      set
      {
        // Setting the current value raises no change notification.
        if (this.highlight == value)
        {
          return;
        }

        this.highlight = value;
        // The old value is always the opposite of the new one, because equal values return above.
        this.RaisePropertyChanged("Highlight", !value, value);
      }
    }

    /// <summary>
    /// Gets the size of the image.
    /// </summary>
    public virtual Size ImageSize
    {
      get
      {
        return new Size(48, 48);
      }
    }

    /// <summary>
    /// Gets the image source.
    /// </summary>
    public virtual ImageSource ImageSource
    {
      get
      {
        return this.DomainObject.GetImageSource();
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is robot.
    /// </summary>
    public virtual bool IsRobot
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public virtual string Name
    {
      get
      {
        return this.DomainObject.DisplayName;
      }
    }

    /// <summary>
    /// Gets and sets the opacity.
    /// </summary>
    public double Opacity
    {
      get
      {
        return this.opacity;
      }

      set
      {
        double oldValue = this.opacity;
        // A tolerance of 0.000001 keeps rounding noise from raising notifications; 0.5 to
        // 0.5000001 is ignored, while 0.5 to 0.501 raises one.
        if (Math.Abs(oldValue - value) > 0.000001)
        {
          this.opacity = value;
          this.RaisePropertyChanged("Opacity", oldValue, value);
        }
      }
    }

    /// <summary>
    /// Gets the owner.
    /// </summary>
    public CellConfigurationViewModel Owner { get; private set; }

    /// <summary>
    /// Gets the state image.
    /// </summary>
    public virtual ImageSource StateImage
    {
      get
      {
        return new BitmapImage();
      }
    }

    /// <summary>
    /// Gets the clock master image.
    /// </summary>
    public virtual ImageSource ClockMasterImage
    {
      get
      {
        return new BitmapImage();
      }
    }

    /// <summary>
    /// Is this a clock master?
    /// </summary>
    public virtual bool IsClockMaster
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the state visibility.
    /// </summary>
    public virtual bool StateVisibility
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the key of the ItemTemplate to be used for the node in GraphLinksModel.NodeItemTemplateSelector.
    /// </summary>
    public virtual string TemplateKey
    {
      get
      {
        return "DefaultTemplate";
      }
    }

    /// <summary>
    /// Gets/sets the location used when laying out the diagram canvas.
    /// </summary>
    public virtual Point? UserLocation
    {
      get
      {
        // Subgraphs never report or store a user location, so their position is left to the
        // diagram layout.
        if (this.IsSubGraph)
        {
          return null;
        }

        // When there is a domain object with a property root, the stored metadata is the only
        // source, and the local field is ignored.
        if (this.DomainObject != null && this.DomainObject.PropertiesRoot != null)
        {
          // Both CeX and CeY must be present; a node with only one of them counts as having no
          // location.
          if (this.DomainObject.PropertiesRoot != null
            && this.DomainObject.PropertiesRoot.ContainsMetaData("CeX")
            && this.DomainObject.PropertiesRoot.ContainsMetaData("CeY"))
          {
            double x = this.DomainObject.PropertiesRoot.GetMetaDataValue<double>("CeX");
            double y = this.DomainObject.PropertiesRoot.GetMetaDataValue<double>("CeY");
            return new Point(x, y);
          }

          return null;
        }

        return this.localUserLocation;
      }

      set
      {
        if (this.IsSubGraph)
        {
          return;
        }

        // Comparing against the current value avoids opening a transaction and writing metadata
        // when nothing changes, including null to null.
        if (value == this.UserLocation)
        {
          return;
        }

        if (this.DomainObject != null && this.DomainObject.PropertiesRoot != null)
        {
          // Metadata writes happen inside a transaction on the domain object and are committed by
          // EndUpdate.
          using (var t = new OsTrans(this.DomainObject))
          {
            // Null clears the stored position by removing both keys, each only if present, so the
            // getter then returns null.
            if (!value.HasValue)
            {
              if (this.DomainObject.PropertiesRoot.ContainsMetaData("CeX"))
              {
                ((IList)this.DomainObject.PropertiesRoot.MetaData).Remove("CeX");
              }

              if (this.DomainObject.PropertiesRoot.ContainsMetaData("CeY"))
              {
                ((IList)this.DomainObject.PropertiesRoot.MetaData).Remove("CeY");
              }
            }
            else
            {
              // X and Y are always written together, so the pair stays complete for the getter.
              this.DomainObject.PropertiesRoot.SetMetaDataValue("CeX", value.Value.X);
              this.DomainObject.PropertiesRoot.SetMetaDataValue("CeY", value.Value.Y);
            }

            t.EndUpdate();
          }
        }
        else
        {
          // Without a domain object or property root the position lives only in this instance.
          this.localUserLocation = value;
        }
      }
    }

    /// <summary>
    /// Returns the id for a model element
    /// </summary>
    /// <param name="obj">The model element for which an id is needed.</param>
    /// <returns>The id generated for the model element</returns>
    public static string GetKey(object obj)
    {
      var o = obj as IObject;
      if (o != null)
      {
        return o.Path;
      }

      // Non-IObject values are keyed by hash code, which is not guaranteed unique, so two such
      // objects can share a key.
      return obj.GetHashCode().ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // Repeated calls dispose only once; the flag is set afterwards in every case.
      if (!this.disposed)
      {
        this.Dispose(true);
      }

      this.disposed = true;
      // After an explicit Dispose the finalizer no longer runs.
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
      return this.GetType().Name + ", Name: " + this.Name + ", Id: " + this.Id;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> managed ressources are disposed.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Unhooking the handler stops the domain object from holding this node alive and raising
      // updates on a disposed view model.
      if (this.DomainObject != null)
      {
        this.DomainObject.PropertyChanged -= this.OnPropertyChanged;
      }

      this.DomainObject = null;
    }

    /// <summary>
    /// Event handler for the PropertyChanged event of the domain object.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
    protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Name and DisplayName are both mapped to the view model's Name, which shows DisplayName.
      switch (e.PropertyName)
      {
        case "Name":
        case "DisplayName":
          // Events can still arrive while disposal clears DomainObject, so it is checked before it
          // is read.
          if (this.DomainObject != null)
          {
            this.RaisePropertyChanged("Name", null, this.DomainObject.DisplayName);
          }

          break;
        default:
          break;
      }
    }
  }
}
