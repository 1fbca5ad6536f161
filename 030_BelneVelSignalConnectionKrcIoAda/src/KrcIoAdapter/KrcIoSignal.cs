namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
  using Syritia.SignalConnection;
  using Atoms.Device;
  using AtomsServicesInterfaces;
  using BelneVel.CoreUtil.Diagnostics;
  using BelneVel.SignalConnection.Common;
  using BelneVel.SignalConnection.Common.KrcSpecific;
  using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;
  using System;
  using System.ComponentModel;
  using System.Text;

  /// <summary>Specification of the representation of the PLC and KRC signals as entries in the appropriate trees.</summary>
  public abstract class KrcIoSignal : ASignal<KrcIoSignal>, IIndexedKrcSignal
  {
    protected IResourceListElement Item;

    /// <summary>Initializes a new instance of the <see cref="KrcIoSignal" /> class.</summary>
    /// <param name="atomsServices">Service to get signal properties.</param>
    /// <param name="list">The list of the resource in which this signal resides.</param>
    /// <param name="item">The item that should be encapsulated into this signal.</param>
    /// <param name="defaultDataType">Default data type of the created signal.</param>
    /// <param name="direction">Direction of the created signal.</param>
    internal KrcIoSignal(IAtomsServices atomsServices, IResourceListDescription list, IResourceListElement item, Syritia.Atom.IecType defaultDataType, IOType direction)
      : base(
             atomsServices.GetOptionalProperty(item, "DataType", defaultDataType).ToSignalConnection(),
             item.Description,
             GetFullName(list, item),
             direction,
             ConnectionHelper.GetDisplayName(list, item),
             "KrcIoAdapter",
             connectivity: Connectivity.Lose)
    {
      // The subscription is released in Dispose; without that, the item keeps this signal alive.
      this.Item = item;
      this.Item.PropertyChanged += this.Item_PropertyChanged;
      this.SystemName = item.Name;

      this.Index = item.TargetIndex;
    }

    /// <summary>Initializes a new instance of the <see cref="KrcIoSignal" /> class.</summary>
    /// <param name="owner">The owner.</param>
    /// <param name="signalDeclaration">The signal declaration.</param>
    protected KrcIoSignal(KrcIoAdapterComponent owner, ISignalDeclaration signalDeclaration)
      : base(owner, signalDeclaration)
    {
    }

    /// <summary>Gets the element i.e. the KrcIo specification.</summary>
    public string SystemName { get; private set; }

    /// <inheritdoc />
    void IKrcSignal.SetDataType(IecType dataType)
    {
      this.DataType = dataType;
    }

    /// <summary>Gets the index of the Krc I/O the entry is mapped to.</summary>
    public int Index { get; private set; }

    /// <summary>Gets a value indicating whether the Index can be changed.</summary>
    public bool IndexCanBeChanged
    {
      // Mirrors CanDelete, which is always false, so the index can never be changed.
      get { return this.CanDelete; }
    }

    /// <summary>Gets a value indicating whether this signal can be deleted.</summary>
    /// <value><c>true</c> if this signal can be deleted; otherwise, <c>false</c>.</value>
    public override bool CanDelete
    {
      get { return false; }
    }

    /// <summary>Gets a value indicating whether this signal can be edited.</summary>
    /// <value><c>true</c> if this signal can be edited; otherwise, <c>false</c>.</value>
    public override bool CanEdit
    {
      get { return false; }
    }

    /// <summary>Gets a value indicating whether this signal can be split.</summary>
    /// <value><c>true</c> if this signal can be split; otherwise, <c>false</c>.</value>
    public override bool CanSplit
    {
      get { return false; }
    }

    /// <summary>Gets a value indicating whether this instance can be persisted.</summary>
    /// <value>If <c>true</c> this instance can be persisted otherwise <c>false</c>.</value>
    /// <remarks>This is to undo the entry and description change</remarks>
    public override bool Persist
    {
      get { return false; }
    }

    /// <inheritdoc />
    public virtual void Save(KrcIoAdapterComponent owner)
    {
      // The index and data type are written back to the item; Persist is false, so only this
      // method stores them.
      this.Item.TargetIndex = this.Index;
      owner.AtomsServices.CreateProperty(this.Item, "DataType", this.DataType.ToSyritia());
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
      // Dispose can be called again safely; the second call returns immediately.
      if (this.disposed)
      {
        return;
      }

      if (disposing)
      {
        if (this.Item != null)
        {
          this.Item.PropertyChanged -= this.Item_PropertyChanged;
          this.Item = null;
        }
      }

      base.Dispose(disposing);
    }

    private static string GetFullName(IResourceListDescription list, IResourceListElement item)
    {
      var output = new StringBuilder("KrcIoAdapter/");
      // Takes the text after '#' up to, but not including, the last character: for "Out#Digital]"
      // this gives "Digital". With no '#', the index is -1 and the substring starts at the first
      // character.
      var hashIndex = list.Name.IndexOf('#');
      output.Append(list.Name.Substring(hashIndex + 1, list.Name.Length - hashIndex - 2));
      output.Append('/');
      output.Append(item.Name);

      return output.ToString();
    }

    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // map the changes of Description from Item to this
      if (e.PropertyName == "Description" && this.Description != this.Item.Description)
      {
        this.Description = this.Item.Description;
      }
    }
  }
}
