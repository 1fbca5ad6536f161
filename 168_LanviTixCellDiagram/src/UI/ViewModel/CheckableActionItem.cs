/*
 * Models a context menu action that carries a checked state, and its equality and hash code depend
 * only on Id. Each assignment to IsChecked first runs the callback given to the public
 * constructor, and the setter itself only ever writes true. Clearing the flag goes through
 * ResetIsChecked, which does not run the callback.
 */
using System;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.UI.ViewModel
{
  public class CheckableActionItem: ActionItem, IEquatable<CheckableActionItem>
  {
    /// <summary>
    /// Runs on every IsChecked assignment, before any value is stored.
    /// </summary>
    private readonly Action cleanContextMenuIsCheckedAction;
    private bool isChecked;

    /// <summary>
    /// Fixes the base control type to "Button" and passes true for both icon flags.
    /// </summary>
    public CheckableActionItem( string id, string translatedTextId, string iconName, Action execute, Action cleanContextMenuIsCheckedAction )
      :base( id, translatedTextId, iconName, execute, "Button", true, true )
    {
      this.cleanContextMenuIsCheckedAction = cleanContextMenuIsCheckedAction;
    }

    private CheckableActionItem( string id, string translatedTextId, string iconName, Action execute, string controlType = "Button", bool getIconPathFromFile = true, bool isColoredIcon = true )
      : base(id, translatedTextId, iconName, execute, controlType, getIconPathFromFile, isColoredIcon)
    {
    }

    private CheckableActionItem( string id )
      : base( id )
    {
    }
    
    #region Properties

    public bool IsChecked
    {
      get => isChecked;
      set
      {
        cleanContextMenuIsCheckedAction.Invoke();
        // With value false, the setter leaves the field untouched after the callback, so an item
        // that was true stays true unless something calls ResetIsChecked.
        if (value)
          isChecked = value ;
      }
    }

    #endregion

    public void ResetIsChecked()
    {
      isChecked = false;
    }

    #region IEquatable<CheckableActionItem>

    public bool Equals( CheckableActionItem other )
    {
      if (other is null) return false;
      if (ReferenceEquals( this, other )) return true;
      return Id == other.Id;
    }

    #endregion

    public override bool Equals( object obj )
    {
      if (obj is null)
        return false;
      if (ReferenceEquals( this, obj ))
        return true;
      // Requires the exact runtime type, so a subclass instance never equals a base instance
      // through this overload.
      if (obj.GetType() != GetType())
        return false;
      return Equals( (CheckableActionItem)obj );
    }

    public override int GetHashCode()
    {
      // Hashes only Id, which matches Equals, so items that compare equal share a hash code.
      return Id.GetHashCode();
    }
  }
}
