/*
 * Offers a list of pedestals for a linear unit, keeps the chosen one in CurrentValue, and tracks
 * whether that choice differs from the last saved one. Dirty state compares hash codes:
 * InitialPedestalHashCode is taken at construction or Save, and CurrentPedestalHashCode is taken
 * whenever CurrentValue changes. int.MinValue is used when there is no pedestal. Setting
 * CurrentSelection or CurrentValue raises PropertyChanged and PedestalChanged, and it raises
 * IsDirtyChanged only when the dirty flag flips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.ViewModel
{
  public class LinearUnitPedestalViewModel : NotifyPropertyChanged, ICanSave
  {
    #region fields

    private IPedestal value;

    private KeyValuePair<string, IPedestal> selection;

    #endregion fields

    #region constructors and destructor

    public LinearUnitPedestalViewModel([NotNull] List<IPedestal> pedestals, [CanBeNull] IPedestal pedestal,
      bool isRobRoot, Func<string, string> resolveResource)
    {
      if (pedestals == null)
      {
        throw new ArgumentNullException(nameof(pedestals));
      }

      // ResolveResource must be set before InitializePedestals, which uses it for the zero-height
      // entry. After construction IsDirty is false. A null pedestal leaves both codes at
      // int.MinValue, and a non-null one passes through the CurrentValue setter, which sets the
      // current code to the same hash as the initial code.
      ResolveResource = resolveResource;
      CurrentPedestalHashCode = int.MinValue;
      this.InitialPedestalHashCode = pedestal != null ? pedestal.GetHashCode() : int.MinValue;
      this.CurrentValue = pedestal;
      this.InitializePedestals(pedestals);
      // The selector is offered only for a robot root with at least one pedestal.
      this.IsAvailable = this.Pedestals.Any() && isRobRoot;
    }

    #endregion constructors and destructor

    #region events

    public event EventHandler IsDirtyChanged;

    public event EventHandler<PedestalChangedEventArgs> PedestalChanged;

    #endregion events

    #region properties

    /// <summary>
    /// Example: with an initial pedestal hash of 42, picking another pedestal with hash 17 makes
    /// this dirty. Picking the first one again makes it clean, since only hash codes are compared.
    /// </summary>
    public bool IsDirty => !(InitialPedestalHashCode == CurrentPedestalHashCode);

    public void Save()
    {
      InitialPedestalHashCode = CurrentPedestalHashCode;
    }

    public KeyValuePair<string, IPedestal> CurrentSelection
    {
      get
      {
        // With no explicit selection yet, the entry whose pedestal matches CurrentValue is
        // returned. If none matches, a default pair with a null key and null value is returned.
        if (selection.Value == null)
        {
          return Pedestals.FirstOrDefault(p => p.Value == CurrentValue);
        }

        return selection;
      }

      set
      {
        if (value.Equals(selection))
        {
          return;
        }
        selection = value;
        CurrentValue = selection.Value;
        FirePropertyChanged(() => CurrentSelection);
      }
    }

    public IPedestal CurrentValue
    {
      get { return value; }
      set
      {
        if (Equals(value, this.value))
        {
          return;
        }
        // The dirty flag is sampled before the change, so IsDirtyChanged is raised only when the
        // flag flips and not on every change.
        bool wasDirty = IsDirty;
        var previous = CurrentValue;
        this.value = value;
        CurrentPedestalHashCode = CurrentValue?.GetHashCode() ?? int.MinValue;
        FirePropertyChanged(() => CurrentValue);
        this.RaisePedestalChanged(previous, value);
        if (wasDirty != IsDirty)
        {
          this.RaiseIsDirtyChanged();
        }
      }
    }

    public Func<string, string> ResolveResource { get; set; }

    public bool IsAvailable { get; set; }

    public List<KeyValuePair<string, IPedestal>> Pedestals { get; set; }

    public ListCollectionView PedestalsGrouped
    {
      get
      {
        // A new view is built on each read, grouped by the pedestal's Series through the binding
        // path Value.Series.
        var view = new ListCollectionView(Pedestals)
        {
          GroupDescriptions = { new PropertyGroupDescription("Value.Series") }
        };
        return view;
      }
    }

    protected int CurrentPedestalHashCode { get; private set; } 

    protected int InitialPedestalHashCode { get; private set; }

    #endregion properties

    #region methods

    protected virtual void RaiseIsDirtyChanged()
    {
      IsDirtyChanged?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void RaisePedestalChanged(IPedestal previous, IPedestal current)
    {
      if (PedestalChanged != null)
      {
        var eventArgs = new PedestalChangedEventArgs(previous, current);
        this.PedestalChanged(this, eventArgs);
      }
    }

    private void InitializePedestals(IList<IPedestal> values)
    {
      Pedestals = new List<KeyValuePair<string, IPedestal>>(values.Count);
      foreach (var pedestal in values)
      {
        // Each entry is labelled with its height, for example "800 mm" for a height of 800. A
        // height of 0 gets the resolved NoPedestalSelection text instead.
        var text = string.Format("{0} mm", pedestal.Height.Value);
        if (pedestal.Height.Value == 0)
        {
          text = ResolveResource("NoPedestalSelection");
        }

        Pedestals.Add(new KeyValuePair<string, IPedestal>(text, pedestal));
      }
    }

    #endregion methods
  }

  public class PedestalChangedEventArgs : Common.Misc.ChangedEventArgs<IPedestal>
  {
    public PedestalChangedEventArgs(IPedestal previous, IPedestal current)
      : base(previous, current)
    {
    }
  }
}
