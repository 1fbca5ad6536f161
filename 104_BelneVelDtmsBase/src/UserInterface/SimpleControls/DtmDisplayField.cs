/*
 * Shows a property's value as read-only text beside a label. SetReference copies the value's text
 * once and keeps no link to the object, so later changes appear only after another call. The field
 * is never modified, is always valid, and Apply does nothing. DtmName and DtmToolTip target the
 * label and refresh the localized texts through the owner right away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
  /// <summary>
  /// DTM display field
  /// </summary>
  [System.CLSCompliant(false)]
  [ToolboxItem(false)]
  public class DtmDisplayField : UserControl, IDtmDisplayField
  {
    private Label label1;
    private TextBox textBox1;
    private ToolTip toolTip;

    #region IDtmDisplayField Members

    public string Value
    {
      get { return textBox1.Text; }
      // Writing Value replaces the shown text directly, and the change is not reported to the
      // owner.
      set { textBox1.Text = value; }
    }

    // Not modifiable
    public bool Modified { get { return false; } }

    public event EventHandler OnModifiedChanged;

    public bool IsValid { get { return true; } }

    public event EventHandler OnIsValidChanged;

    public void Apply()
    {
      // Do nothing, this control can't be modified
    }

    public void SetReference(object instance, PropertyInfo property)
    {
      if (instance == null)
        throw new ArgumentNullException("instance");
      if (property == null)
        throw new ArgumentNullException("property");

      // A null property value is shown as an empty string.
      object propertyValue = property.GetValue(instance, null);
      // A null value shows as an empty string; an int of 5 shows as "5".
      Value = propertyValue == null ? string.Empty : propertyValue.ToString();
    }

    public event EventHandler OnChanged;

    public void UpdateLocalizedStrings()
    {
      label1.UpdateLocalizedCaption(Owner);
      toolTip.UpdateLocalizedCaption(Owner);
    }

    #endregion

    #region IDtmControl Members

    public string DtmName
    {
      set
      {
        // The label takes the given name, and the call that follows refreshes the localized texts
        // under it.
        label1.Name = value;
        UpdateLocalizedStrings();
      }
    }

    public string DtmToolTip
    {
      set
      {
        // The tooltip is attached to the label, not to the text box.
        toolTip.Tag = new KeyValuePair<Control, string>(label1, value);
        UpdateLocalizedStrings();
      }
    }

    /// <summary>
    /// The unit is only stored; no unit label is displayed.
    /// </summary>
    public string DtmUnit { get; set; }

    #endregion

    #region IOwnedByDtm Members

    public IDtmBase Owner { get; set; }

    #endregion

    #region Widget related functionality

    /// <summary>
    /// Handles intitilization of controls
    /// </summary>
    public DtmDisplayField()
    {
      // Layout is suspended while the children are built and added. ResumeLayout(false) and
      // PerformLayout below then run a single layout pass.
      SuspendLayout();
      // Create tooltip and default used instances
      toolTip = new ToolTip();

      // Setup label
      label1 = new Label();
      label1.AutoSize = false;
      label1.Location = DtmUserInterfaceBase.DefaultLabelArea.Location;
      // The placeholder name "label1" lasts only until DtmName sets the real one.
      label1.Name = "label1";
      label1.Size = DtmUserInterfaceBase.DefaultLabelArea.Size;
      label1.TextAlign = ContentAlignment.MiddleRight;

      // Setup text box
      textBox1 = new TextBox();
      textBox1.Location = DtmUserInterfaceBase.DefaultInputArea.Location;
      textBox1.Name = "textBox1";
      textBox1.Size = DtmUserInterfaceBase.DefaultInputArea.Size;
      // ReadOnly keeps the user from editing the value, so the field has nothing to apply.
      textBox1.ReadOnly = true;

      // Add controls
      Controls.Add(textBox1);
      Controls.Add(label1);

      // this
      Name = "DtmDisplayField";
      Size = DtmUserInterfaceBase.DefaultControlSize;
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion

    #region IDtmControl Members

    bool IDtmControl.Visible
    {
      get { return Visible; }
      set { Visible = value; }
    }

    #endregion
  }
}
