namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;
  using System.Linq;
  using System.Windows;

  using Syritia.ObjectStore;
  using JetBrains.Annotations;
  using Landalia.MachineConfig.Model;
  using BelneVel.Atoms;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.AtomsServices;
  using BelneVel.AtomsServices.AccessRights;
  using BelneVel.Common.LockHandling;
  using BelneVel.MadaConfiguration.Properties;

  /// <summary>
  /// View model for <see cref="IAxisCouplingConnection"/>
  /// </summary>
  public class SingleConnectionViewModel : PropertyViewModel
  {
    #region Fields

    /// <summary>
    /// The denominator
    /// </summary>
    private int denominator;

    /// <summary>
    /// The numerator
    /// </summary>
    private int numerator;

    /// <summary>
    /// The original denominator
    /// </summary>
    private int originalDenominator;

    /// <summary>
    /// The original numerator
    /// </summary>
    private int originalNumerator;

    /// <summary>
    /// The cached instance of <see cref="ObjectStore"/>
    /// </summary>
    private IObjectStore objectStore;

    /// <summary>
    /// Determines whether the item should be visible in the UI
    /// </summary>
    private bool showItem = true;

    #endregion

    #region Construction and Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleConnectionViewModel"/> class.
    /// </summary>
    /// <param name="source">The <see cref="KinematicNode"/> that is the <c>source</c> part of the <see cref="AxisCouplingConnection"/></param>
    /// <param name="sink">The <see cref="KinematicNode"/> that is the <c>sink</c> part of the <see cref="AxisCouplingConnection"/></param>
    /// <param name="connection">The <see cref="AxisCouplingConnection"/> that contains all the important parameters</param>
    /// <param name="parent">The containing object</param>
    /// <param name="serviceProvider">A provider for services</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    public SingleConnectionViewModel(IKinematicNode source, IKinematicNode sink, IAxisCouplingConnection connection, AxisCouplingParametersViewModel parent, IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(connection, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // Source and Sink are kept on the view model because Name and SortProperty read them, not
      // the connection.
      this.Source = source;
      this.Sink = sink;
      this.Connection = connection;
      this.Parent = parent;

      // A connection with neither end set is treated as newly created. It is marked added and
      // starts as the ratio 0/1.
      if (connection.Source == null && connection.Sink == null)
      {
        this.WasAdded = true;
        // The originals equal the start values, so only WasAdded makes a new connection dirty.
        this.numerator = this.originalNumerator = 0;
        this.denominator = this.originalDenominator = 1;

        // Once both ends are set on the connection, a later view model over the same connection
        // takes the other branch and loads the stored ratio.
        this.Connection.Source = this.Source;
        this.Connection.Sink = this.Sink;
      }
      else
      {
        // The stored ratio becomes the baseline that the dirty flags compare against until the
        // next Save.
        this.numerator = this.originalNumerator = this.Connection.Numerator;
        this.denominator = this.originalDenominator = this.Connection.Denominator;
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether the item shall be shown.
    /// </summary>
    public bool ShowItem
    {
      get { return this.showItem; }

      set
      {
        if (this.showItem == value)
        {
          return;
        }

        this.showItem = value;
        this.FirePropertyChanged(() => this.ShowItem);
      }
    }

    /// <summary>
    /// Gets the underlying <see cref="AxisCouplingConnection"/>
    /// </summary>
    /// <value>The connection.</value>
    public IAxisCouplingConnection Connection { get; private set; }

    /// <summary>
    /// Gets or sets the parent object that contains this item.
    /// </summary>
    public AxisCouplingParametersViewModel Parent { get; set; }

    /// <summary>
    /// Gets or sets the denominator.
    /// </summary>
    /// <value>The denominator.</value>
    public int Denominator
    {
      get
      {
        return this.denominator;
      }

      set
      {
        // Equal values return early, so no change notifications are raised for them.
        if (this.denominator == value)
        {
          return;
        }

        this.denominator = value;
        this.FirePropertyChanged(() => this.Denominator);
        // IsDenominatorDirty is derived from the denominator, so it is notified too.
        // RaiseIsDirtyChanged lets the parent recompute its own dirty state.
        this.FirePropertyChanged(() => this.IsDenominatorDirty);

        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is dirty.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
    /// </value>
    public bool IsDenominatorDirty
    {
      get { return !(this.denominator == this.originalDenominator); }
    }

    /// <inheritdoc />
    public override bool IsDirty
    {
      // An added or removed connection counts as dirty even when its ratio is unchanged.
      get { return this.WasAdded || this.WasRemoved || this.IsDenominatorDirty || this.IsNumeratorDirty; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is dirty.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
    /// </value>
    public bool IsNumeratorDirty
    {
      get { return !(this.numerator == this.originalNumerator); }
    }

    /// <summary>
    /// Gets a value indicating whether machine data is accessed by the Catalog editor
    /// </summary>
    public bool RunningInCatalogEditor
    {
      // Evaluated on every read; nothing is cached.
      get { return AccessRightsManager.CurrentTool == KnownTools.CatalogEditor; }
    }

    /// <summary>
    /// Gets or sets the numerator.
    /// </summary>
    /// <value>The numerator.</value>
    public int Numerator
    {
      get
      {
        return this.numerator;
      }

      set
      {
        if (this.numerator == value)
        {
          return;
        }

        this.numerator = value;
        this.FirePropertyChanged(() => this.Numerator);
        this.FirePropertyChanged(() => this.IsNumeratorDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets or sets the target of the connection.
    /// </summary>
    public IKinematicNode Sink { get; set; }

    /// <summary>
    /// Gets or sets the source of the connection.
    /// </summary>
    public IKinematicNode Source { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance was added.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance was added; otherwise, <c>false</c>.
    /// </value>
    public bool WasAdded { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance was removed.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance was removed; otherwise, <c>false</c>.
    /// </value>
    public bool WasRemoved { get; private set; }

    /// <summary>
    /// Gets the object store.
    /// </summary>
    public IObjectStore ObjectStore
    {
      get
      {
        // The store is resolved on first use and cached. If the provider returns no IObjectStore,
        // the null is not kept and the lookup repeats on the next read.
        if (this.objectStore == null)
        {
          this.objectStore = this.ServiceProvider.GetService(typeof(IObjectStore)) as IObjectStore;
        }

        return this.objectStore;
      }
    }

    #endregion

    #region Properties
    /// <inheritdoc />
    public override string Name
    {
      get
      {
        // Requires both Source and Sink to be non-null.
        return string.Format(Resources.CouplingText, this.Source.GetIdentifier(), this.Sink.GetIdentifier());
      }
    }

    /// <summary>
    /// Gets the name displayed in the UI
    /// </summary>
    public string SortProperty
    {
      get
      {
        // The default names are joined without a separator, e.g. "A1" and "A2" give "A1A2".
        return this.Source.DefaultName() + this.Sink.DefaultName();
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Saves this item.
    /// </summary>
    public override void Save()
    {
      // A removed item deletes its connection from the model. Any other item writes the edited
      // ratio back to the connection.
      if (this.WasRemoved)
      {
        if (this.Connection != null)
        {
          this.Connection.Remove();
        }
      }
      else
      {
        this.Connection.Numerator = this.Numerator;
        this.Connection.Denominator = this.Denominator;
      }

      // The saved values become the new baseline, so both dirty flags read false afterwards.
      this.originalDenominator = this.Denominator;
      this.originalNumerator = this.Numerator;
      this.WasAdded = false;
      this.WasRemoved = false;

      this.FirePropertyChanged(() => this.IsNumeratorDirty);
      this.FirePropertyChanged(() => this.IsDenominatorDirty);
    }

    /// <inheritdoc/>
    public override object GetValue()
    {
      return this.Connection;
    }

    /// <summary>
    /// Removes this item from its parent and marks it as removed.
    /// </summary>
    public void Remove()
    {
      // Removing from the parent does not touch the connection. The connection is only removed in
      // Save, and until then WasRemoved keeps the item dirty while ShowItem hides it.
      this.Parent.Remove(this);
      this.WasRemoved = true;
      this.ShowItem = false;
      this.RaiseIsDirtyChanged();
    }
    #endregion
  }
}
