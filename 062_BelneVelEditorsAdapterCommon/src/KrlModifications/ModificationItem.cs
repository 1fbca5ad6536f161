/*
 * Abstract base for a single modification. It holds the original and modified KRL text, the
 * warning and error collections, the start line in the original text, and the IsActive and
 * IsEnabled flags. Each setter compares the new value with the current one and raises
 * PropertyChanged only when it differs, except for OriginalStartLine, which raises nothing. The
 * text and message setters are protected, so only subclasses fill them, while both flags can be
 * set from outside. Both flags start as true.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
  using System.Collections.Generic;
  using BelneVel.Editors.Common.Common;

  public abstract class ModificationItem : NotifyPropertyChanged, IModificationItem
  {
    #region Fields

    private bool isActive = true;

    private bool isEnabled = true;

    private string modifiedKrl;

    private string originalKrl;

    /// <summary>
    /// Warnings and errors stay null until a subclass sets them. ModificationItemErrors treats null
    /// as an empty collection.
    /// </summary>
    private ICollection<string> warnings;

    private ICollection<string> errors;

    #endregion

    #region Constructors and Destructors

    protected ModificationItem()
    {
    }

    #endregion

    #region Public Properties

    public virtual string ModifiedKrl
    {
      get
      {
        return this.modifiedKrl;
      }

      protected set
      {
        // String equality compares values, so assigning the same text again raises no
        // notification.
        if (this.modifiedKrl == value)
        {
          return;
        }

        this.modifiedKrl = value;
        this.FirePropertyChanged(() => this.ModifiedKrl);
      }
    }

    public virtual string OriginalKrl
    {
      get
      {
        return this.originalKrl;
      }

      protected set
      {
        if (this.originalKrl == value)
        {
          return;
        }

        this.originalKrl = value;
        this.FirePropertyChanged(() => this.OriginalKrl);
      }
    }

    public virtual ICollection<string> Warnings
    {
      get
      {
        return this.warnings;
      }

      protected set
      {
        // This compares references. Adding to the same collection raises nothing here;
        // ModificationItemErrors catches that case through CollectionChanged when the collection
        // supports it.
        if ((this.warnings == value))
        {
          return;
        }

        this.warnings = value;
        this.FirePropertyChanged(() => this.Warnings);
      }
    }

    public virtual ICollection<string> Errors
    {
      get
      {
        return this.errors;
      }

      protected set
      {
        if ((this.errors == value))
        {
          return;
        }

        this.errors = value;
        this.FirePropertyChanged(() => this.Errors);
      }
    }

    /// <summary>
    /// Unlike the other properties, changing this one raises no PropertyChanged.
    /// </summary>
    public int OriginalStartLine { get; protected set; }

    public virtual bool IsActive
    {
      get
      {
        return this.isActive;
      }

      set
      {
        if (this.isActive == value)
        {
          return;
        }

        this.isActive = value;
        this.FirePropertyChanged(() => this.IsActive);
      }
    }

    public virtual bool IsEnabled
    {
      get
      {
        return this.isEnabled;
      }

      set
      {
        if (this.isEnabled == value)
        {
          return;
        }

        this.isEnabled = value;
        this.FirePropertyChanged(() => this.IsEnabled);
      }
    }

    #endregion
  }
}
