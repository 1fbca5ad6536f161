/*
 * Wraps a standard Windows Forms button so it can join the DTM control interfaces as a read-only
 * member. It always reports itself as unmodified and valid. Apply does nothing, and binding it to
 * a property is refused. Its caption and tooltip are refreshed through the owning DTM by
 * UpdateLocalizedStrings. The interface Enabled, Right and Visible members forward to the button's
 * own properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
  [System.CLSCompliant(false)]
  [ToolboxItem(false)]
  public class DtmButton : Button, IDtmButton
  {
    private ToolTip toolTip;

    #region IDtmButton Members

    // Not modifiable
    public bool Modified { get { return false; } }

    public event EventHandler OnModifiedChanged;

    public bool IsValid { get { return true; } }

    public event EventHandler OnIsValidChanged;

    public void Apply()
    {
      // Do nothing, this control can't be modified
    }

    /// <summary>
    /// Binding a button to a data property is not supported, so code that binds controls to
    /// properties must leave buttons out.
    /// </summary>
    public void SetReference(object instance, PropertyInfo property)
    {
      throw new NotSupportedException();
    }

    public event EventHandler OnChanged;

    public void UpdateLocalizedStrings()
    {
      this.UpdateLocalizedCaption(Owner);
      toolTip.UpdateLocalizedCaption(Owner);
    }

    #endregion

    #region IDtmControl Members

    public string DtmName
    {
      set { Name = value; }
    }

    public string DtmToolTip
    {
      set
      {
        // The ToolTip's Tag holds the pair of this button and the given string. The next call then
        // passes the tooltip to UpdateLocalizedCaption with the current Owner.
        toolTip.Tag = new KeyValuePair<Control, string>(this, value);
        UpdateLocalizedStrings();
      }
    }

    public string DtmUnit { get; set; }

    #endregion

    #region IOwnedByDtm Members

    public IDtmBase Owner { get; set; }

    #endregion

    #region Widget related functionality

    public DtmButton()
    {
      // The size comes from the shared UI defaults, so every button built here starts at the same
      // size.
      Size = DtmUserInterfaceBase.DefaultButtonSize;
      toolTip = new ToolTip();
    }

    #endregion

    #region IDtmButton Members

    bool IDtmButton.Enabled
    {
      get { return Enabled; }
      set { Enabled = value; }
    }

    #endregion

    #region IDtmSimpleControl Members

    int IDtmSimpleControl.Right
    {
      get { return Right; }
    }

    bool IDtmControl.Visible
    {
      get { return Visible; }
      set { Visible = value; }
    }

    #endregion
  }

}
