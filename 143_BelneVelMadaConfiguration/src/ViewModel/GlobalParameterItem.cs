using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Windows;
using JetBrains.Annotations;
using BelneVel.MadaConfiguration.Properties;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// View model for a global parameter
  /// </summary>
  public class GlobalParameterItem : NotifyPropertyChanged, ICanSave
  {
    /// <summary>
    /// Contains the access right for the currently saved node (Can be 'ro', 'wo' or 'rw')
    /// </summary>
    private string access;

    private string evalBoundary;

    private IList<string> evalBoundaryTypes;

    private uint index;

    private string maxValue;

    private string minValue;

    private string name;

    private string originalAccess;

    private string originalEvalBoundary;

    private uint originalIndex;

    private string originalMaxValue;

    private string originalMinValue;

    private string originalName;

    private string originalValue;

    private string value;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.String.Substring(System.Int32)", Justification = "Reviewed: Substring not to be localized.")]
    public GlobalParameterItem([NotNull] IPropertiesNode node, string initialName = null)
    {
      this.Node = node;

      // required, because these nodes are created from another module (kss modules for example) and thus have no name set.
      if (initialName != null)
      {
        // The original and current values are set together, so a freshly built item is never
        // dirty. The one exception is a name passed in that differs from the node's stored DisplayName.
        this.originalName = node.ContainsProperty("DisplayName") ? node.GetValue<string>("DisplayName") : null;
        this.name = initialName;
      }
      else if (node.ContainsProperty("DisplayName"))
      {
        this.originalName = this.name = node.GetValue<string>("DisplayName");
      }
      else if (node.ContainsProperty("Name"))
      {
        this.originalName = this.name = node.GetValue<string>("Name");
      }
      else
      {
        // Falls back to the node name with its first 6 characters stripped. A node name shorter
        // than 6 characters throws here.
        this.originalName = this.name = node.Name.Substring(6);
      }

      if (node.ContainsProperty("Access"))
      {
        this.originalAccess = this.access = node.GetValue<string>("Access");
      }
      else
      {
        // Missing properties get defaults that also become the baselines. Because of that, a
        // default is written to the node only after the user edits it.
        this.originalAccess = this.access = "ro";
      }

      if (node.ContainsProperty("EvalBoundary"))
      {
        this.originalEvalBoundary = this.evalBoundary = node.GetValue<string>("EvalBoundary");
      }
      else
      {
        this.originalEvalBoundary = this.evalBoundary = "Off";
      }

      if (node.ContainsProperty("Index"))
      {
        this.originalIndex = this.index = node.GetValue<uint>("Index");
      }
      else
      {
        this.originalIndex = this.index = 1; // 1 is the default index
      }

      if (node.ContainsProperty("MaxValue"))
      {
        this.originalMaxValue = this.maxValue = node.GetValue<string>("MaxValue");
      }
      else
      {
        this.originalMaxValue = this.maxValue = "0.0"; // 0.0 is the default maxValue
      }


      if (node.ContainsProperty("MinValue"))
      {
        this.originalMinValue = this.minValue = node.GetValue<string>("MinValue");
      }
      else
      {
        this.originalMinValue = this.minValue = "0.0"; // 0.0 is the default minValue
      }
      if (node.ContainsProperty("Value"))
      {
        this.originalValue = this.value = node.GetValue<string>("Value");
      }
      else
      {
        this.originalValue = this.value = "0.0"; // 0.0 is the default value
      }
    }

    /// <summary>
    /// Raised when the IsDirty property changes
    /// </summary>
    public event EventHandler IsDirtyChanged;

    /// <summary>
    /// Gets or sets the access right for this parameter, which can be ro, wo or rw
    /// </summary>
    public string Access
    {
      get
      {
        return this.access;
      }

      set
      {
        // This string comparison is ordinal and case-sensitive, so "RW" differs from "rw". The
        // same holds for all string fields here, and no value is validated against the allowed
        // sets.
        if (this.access == value)
        {
          return;
        }

        this.access = value;
        this.FirePropertyChanged(() => this.Access);
        this.FirePropertyChanged(() => this.AccessIsDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the access has changed
    /// </summary>
    public bool AccessIsDirty
    {
      get { return this.access != this.originalAccess; }
    }

    /// <summary>
    /// Gets or sets the EvalBoundary of this item. Can be 'Off', 'Min', 'Max' or 'MinMax'.
    /// </summary>
    public string EvalBoundary
    {
      get
      {
        return this.evalBoundary;
      }

      set
      {
        if (this.evalBoundary == value)
        {
          return;
        }

        this.evalBoundary = value;
        this.FirePropertyChanged(() => this.EvalBoundary);
        this.FirePropertyChanged(() => this.EvalBoundaryIsDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the EvalBoundary is dirty.
    /// </summary>
    public bool EvalBoundaryIsDirty
    {
      get { return this.originalEvalBoundary != this.evalBoundary; }
    }

    /// <summary>
    /// Gets a list of all available EvalBoundary types.
    /// </summary>
    public IList<string> EvalBoundaryTypes
    {
      get
      {
        if (this.evalBoundaryTypes == null)
        {
          this.evalBoundaryTypes = new List<string> { "Off", "Min", "Max", "MinMax" };
        }

        return this.evalBoundaryTypes;
      }
    }

    /// <summary>
    /// Gets or sets the Index of this item.
    /// </summary>
    public uint Index
    {
      get
      {
        return this.index;
      }

      set
      {
        if (this.index == value)
        {
          return;
        }

        this.index = value;
        this.FirePropertyChanged(() => this.Index);
        this.FirePropertyChanged(() => this.IndexIsDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the Index is dirty.
    /// </summary>
    public bool IndexIsDirty
    {
      get { return this.originalIndex != this.index; }
    }

    /// <summary>
    /// Gets a value indicating whether this GlobalParameter is dirty.
    /// </summary>
    public virtual bool IsDirty
    {
      // The item is dirty when any single field differs from the value last loaded or saved.
      get { return this.NameIsDirty || this.ValueIsDirty || this.AccessIsDirty || this.EvalBoundaryIsDirty || this.MinValueIsDirty || this.MaxValueIsDirty || this.IndexIsDirty; }
    }

    /// <summary>
    /// Gets or sets the MaxValue of this item.
    /// </summary>
    public string MaxValue
    {
      get
      {
        return this.maxValue;
      }

      set
      {
        if (value == this.maxValue)
        {
          return;
        }

        this.maxValue = value;
        this.FirePropertyChanged(() => this.MaxValue);
        this.FirePropertyChanged(() => this.MaxValueIsDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the MaxValue is dirty.
    /// </summary>
    public bool MaxValueIsDirty
    {
      get { return this.originalMaxValue != this.maxValue; }
    }

    /// <summary>
    /// Gets or sets the MinValue of this item.
    /// </summary>
    public string MinValue
    {
      get
      {
        return this.minValue;
      }

      set
      {
        if (this.minValue == value)
        {
          return;
        }

        this.minValue = value;
        this.FirePropertyChanged(() => this.MinValue);
        this.FirePropertyChanged(() => this.MinValueIsDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the MinValue is dirty.
    /// </summary>
    public bool MinValueIsDirty
    {
      get { return this.originalMinValue != this.minValue; }
    }

    /// <summary>
    /// Gets or sets the name of this item.
    /// </summary>
    public string Name
    {
      get
      {
        return this.name;
      }

      set
      {
        if (this.name == value)
        {
          return;
        }

        this.name = value;
        this.FirePropertyChanged(() => this.Name);
        this.FirePropertyChanged(() => this.NameIsDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the name is dirty.
    /// </summary>
    public bool NameIsDirty
    {
      get { return this.name != this.originalName; }
    }

    /// <summary>
    /// Gets the underlying node
    /// </summary>
    public IPropertiesNode Node { get; private set; }

    /// <summary>
    /// Gets or sets the value of this item.
    /// </summary>
    public string Value
    {
      get
      {
        return this.value;
      }

      set
      {
        if (this.value == value)
        {
          return;
        }

        this.value = value;
        this.FirePropertyChanged(() => this.Value);
        this.FirePropertyChanged(() => this.ValueIsDirty);
        this.RaiseIsDirtyChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the Value is dirty.
    /// </summary>
    public bool ValueIsDirty
    {
      get { return this.originalValue != this.value; }
    }

    /// <summary>
    /// Raises the property changed event for the IsDirty property.
    /// </summary>
    public void RaiseIsDirtyChanged()
    {
      EventHandler handler = this.IsDirtyChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public virtual void Save()
    {
      if (this.AccessIsDirty)
      {
        // Each field is written only if dirty and then becomes its own baseline, so a second Save
        // without edits writes nothing.
        this.Node.SetValue("Access", this.Access);
        this.originalAccess = this.Access;
        this.FirePropertyChanged(() => this.AccessIsDirty);
      }

      if (this.ValueIsDirty)
      {
        this.Node.SetValue("Value", this.Value);
        this.originalValue = this.Value;
        this.FirePropertyChanged(() => this.ValueIsDirty);
      }

      if (this.IndexIsDirty)
      {
        this.Node.SetValue("Index", this.Index);
        this.originalIndex = this.Index;
        this.FirePropertyChanged(() => this.IndexIsDirty);
      }

      if (this.EvalBoundaryIsDirty)
      {
        this.Node.SetValue("EvalBoundary", this.EvalBoundary);
        this.originalEvalBoundary = this.EvalBoundary;
        this.FirePropertyChanged(() => this.EvalBoundaryIsDirty);
      }

      if (this.MinValueIsDirty)
      {
        this.Node.SetValue("MinValue", this.MinValue);
        this.originalMinValue = this.MinValue;
        this.FirePropertyChanged(() => this.MinValueIsDirty);
      }

      if (this.MaxValueIsDirty)
      {
        this.Node.SetValue("MaxValue", this.MaxValue);
        this.originalMaxValue = this.MaxValue;
        this.FirePropertyChanged(() => this.MaxValueIsDirty);
      }

      if (this.NameIsDirty)
      {
        // A renamed item always stores DisplayName and removes the legacy Name property. After
        // that, the constructor reads DisplayName.
        this.Node.SetValue("DisplayName", this.Name);
        if (this.Node.ContainsProperty("Name"))
        {
          using (var transaction = new OsTrans(this.Node))
          {
            this.Node.Properties["Name"].Remove();
            transaction.EndUpdate();
          }
        }

        this.originalName = this.Name;
        // No IsDirtyChanged is raised here. The parent raises it itself after saving all items.
        this.FirePropertyChanged(() => this.NameIsDirty);
      }
    }
  }
}
