/*
 * Tracks a modification item's warnings and errors and sums them up as an error state for display.
 * It listens to the item's PropertyChanged for Warnings and Errors, and also to those collections'
 * CollectionChanged when they implement INotifyCollectionChanged. So both replacing a collection
 * and editing it in place lead to Refresh. Refresh takes the item's collections, using empty
 * arrays in place of null, and derives State from which of them are non-empty. Dispose detaches
 * all of these handlers. Until then, the item's event keeps this object reachable for as long as
 * the item is.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using JetBrains.Annotations;
  using BelneVel.CoreUtil.Windows;

  internal class ModificationItemErrors : NotifyPropertyChanged, IDisposable
  {
    #region Fields

    private readonly IModificationItem modificationItem;

    /// <summary>
    /// Once set, Dispose skips unsubscribing again, so repeated calls are harmless.
    /// </summary>
    private bool disposed;

    private ICollection<string> errors;

    /// <summary>
    /// These are the exact instances currently subscribed to. They are kept so the handler can be
    /// detached from the right object after the item replaces its collections.
    /// </summary>
    private INotifyCollectionChanged notifyableErrors;

    private INotifyCollectionChanged notifyableWarnings;

    private ModificationItemErrorState state;

    private ICollection<string> warnings;

    #endregion

    #region Constructors and Destructors

    public ModificationItemErrors([NotNull] IModificationItem modificationItem)
    {
      if (modificationItem == null)
      {
        throw new ArgumentNullException("modificationItem");
      }

      this.modificationItem = modificationItem;
      modificationItem.PropertyChanged += this.OnModificationItemPropertyChanged;
      this.notifyableWarnings = null;
      this.notifyableErrors = null;
      // Subscribing before the first Refresh means edits made from now on are not missed.
      this.UpdateCollectionChangedSubscription();
      this.Refresh();
    }

    #endregion

    #region Public Properties

    public ICollection<string> Errors
    {
      get
      {
        return this.errors;
      }

      private set
      {
        // Equals compares these arrays by reference. So when the item's collection is null, the
        // new empty array made on each Refresh counts as a change and raises PropertyChanged every
        // time.
        if (Equals(value, this.errors))
        {
          return;
        }

        this.errors = value;
        this.FirePropertyChanged(() => this.Errors);
      }
    }

    public IModificationItem ModificationItem
    {
      get
      {
        return this.modificationItem;
      }
    }

    public ModificationItemErrorState State
    {
      get
      {
        return this.state;
      }

      private set
      {
        if (value == this.state)
        {
          return;
        }

        this.state = value;
        this.FirePropertyChanged(() => this.State);
      }
    }

    public ICollection<string> Warnings
    {
      get
      {
        return this.warnings;
      }

      private set
      {
        if (Equals(value, this.warnings))
        {
          return;
        }

        this.warnings = value;
        this.FirePropertyChanged(() => this.Warnings);
      }
    }

    #endregion

    #region Public Methods and Operators

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region Methods

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "modificationItem", Justification = "modificationItem is not disposable")]

    protected virtual void Dispose(bool disposing)
    {
      // Without this check, a second call would unsubscribe again. Without disposing set to true,
      // no handlers are touched at all.
      if (!this.disposed)
      {
        if (disposing)
        {
          this.modificationItem.PropertyChanged -= this.OnModificationItemPropertyChanged;

          if (this.notifyableWarnings != null)
          {
            this.notifyableWarnings.CollectionChanged -= OnCollectionChanged;
          }

          if (this.notifyableErrors != null)
          {
            this.notifyableErrors.CollectionChanged -= OnCollectionChanged;
          }
        }
      }

      // Set even when disposing is false.
      this.disposed = true;
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      this.Refresh();
    }
  
    private void OnModificationItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Other property names, such as ModifiedKrl or IsActive, do not affect the error state and
      // are ignored.
      switch (e.PropertyName)
      {
        case "Warnings":
        case "Errors":
          // Subscriptions are moved to the new collections before Refresh reads them, so later
          // edits to those collections also trigger Refresh.
          this.UpdateCollectionChangedSubscription();
          this.Refresh();
          break;
      }
    }

    private void Refresh()
    {
      // Avoid NullReferences
      this.Warnings = this.modificationItem.Warnings ?? new string[0];
      this.Errors = this.modificationItem.Errors ?? new string[0];

      // For example, 1 warning and 0 errors gives Warning; 2 warnings and 1 error gives
      // ErrorAndWarning; two empty collections give None.
      if (this.Warnings.Count > 0 && this.Errors.Count > 0)
      {
        this.State = ModificationItemErrorState.ErrorAndWarning;
      }
      else if (this.Errors.Count > 0)
      {
        this.State = ModificationItemErrorState.Error;
      }
      else if (this.Warnings.Count > 0)
      {
        this.State = ModificationItemErrorState.Warning;
      }
      else
      {
        this.State = ModificationItemErrorState.None;
      }
    }

    private void UpdateCollectionChangedSubscription()
    {
      // The handler is detached from the old collection before attaching to the new one. Edits to
      // a replaced collection stop triggering Refresh, and a collection that did not change is
      // never subscribed twice.
      if (this.notifyableWarnings != null)
      {
        this.notifyableWarnings.CollectionChanged -= OnCollectionChanged;
      }

      this.notifyableWarnings = this.modificationItem.Warnings as INotifyCollectionChanged;
      if (this.notifyableWarnings != null)
      {
        this.notifyableWarnings.CollectionChanged += OnCollectionChanged;
      }

      if (this.notifyableErrors != null)
      {
        this.notifyableErrors.CollectionChanged -= OnCollectionChanged;
      }

      this.notifyableErrors = this.modificationItem.Errors as INotifyCollectionChanged;
      if (this.notifyableErrors != null)
      {
        this.notifyableErrors.CollectionChanged += OnCollectionChanged;
      }
    }
    #endregion
  }
}
