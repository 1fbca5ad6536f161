/*
 * Holds a bindable int whose real changes mark it dirty; IsDirtyChanged fires only when the flag
 * flips, and setting IsDirty to false resets it.
 */
using System;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// A int value that remembers whether it was changed since its dirty state was last reset.
  /// </summary>
  public class DirtyIntValue : NotifyPropertyChanged
  {
    private int value;
    private bool isDirty;

    /// <summary>
    /// Fields are set directly, so construction raises no events.
    /// </summary>
    public DirtyIntValue(int value, bool isDirty)
    {
      this.value = value;
      this.isDirty = isDirty;
    }

    public event EventHandler IsDirtyChanged;

    public int Value
    {
      get { return value; }

      set
      {
        // Reassigning the same value neither notifies nor marks dirty.
        if (this.value == value)
        {
          return;
        }

        this.value = value;
        FirePropertyChanged();
        // A value that is already dirty raises no further IsDirtyChanged.
        IsDirty = true;
      }
    }

    public bool IsDirty
    {
      get { return isDirty; }

      set
      {
        if (isDirty == value)
        {
          return;
        }

        isDirty = value;
        FirePropertyChanged();
        IsDirtyChanged?.Invoke(this, EventArgs.Empty);
      }
    }
  }
}
