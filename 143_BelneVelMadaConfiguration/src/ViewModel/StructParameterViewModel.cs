namespace BelneVel.MadaConfiguration.ViewModel
{
  using System;
  using System.Linq;

  using Syritia.ObjectStore.DomainObjects;
  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.Common.LockHandling;
  using BelneVel.MadaConfiguration.Model;

  /// <summary>
  /// View model for all parameters based on a <see cref="ValueType"/>.
  /// </summary>
  public class StructParameterViewModel : PropertyViewModel
  {
    /// <summary>
    /// The current value of this instance.
    /// </summary>
    private object currentValue;

    /// <summary>
    /// The value that was loaded from the settings file.
    /// </summary>
    private object originalValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="StructParameterViewModel"/> class.
    /// </summary>
    /// <param name="node">The node containing all necessary information to process a simple (R)LEAF.</param>
    /// <param name="serviceProvider">A service provider</param>
    /// <param name="resolveResource">A method that resolves resource identifiers</param>
    /// <param name="canParameterEditCondition"><see cref="LockCondition"/> for editing of parameters</param>
    /// <exception cref="ArgumentNullException"><paramref name="node"/> is <see langword="null"/>.</exception>
    public StructParameterViewModel([NotNull] IPropertiesNode node, [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
      : base(node, "Value", serviceProvider, resolveResource, canParameterEditCondition)
    {
      if (node == null)
      {
        throw new ArgumentNullException("node");
      }

      // The resource key is the part after the first '#'. For example, "Foo#Bar" gives "Bar", and
      // a name without '#' is used whole.
      this.ResourceKey = node.Name.Substring(node.Name.IndexOf('#') + 1);
      // Both fields start as the same restored value, so the item starts clean.
      this.originalValue = this.currentValue = StructConverter.RestoreType(node);
    }

    /// <inheritdoc/>
    public override object GetValue()
    {
      return this.Value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is dirty.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
    /// </value>
    public override bool IsDirty
    {
      // Boxed value types compare by content, so typing the loaded value back in clears the dirty
      // state.
      get { return !this.originalValue.Equals(this.currentValue); }
    }

    /// <summary>
    /// Gets or sets the value of this instance.
    /// </summary>
    public virtual object Value
    {
      get
      {
        return this.currentValue;
      }

      set
      {
        if (this.currentValue.Equals(value))
        {
          return;
        }

        // The old dirty state is captured first, so IsDirty is only notified when it actually
        // flips.
        var isDirty = this.IsDirty;
        this.currentValue = value;
        this.FirePropertyChanged(() => this.Value);

        if (this.IsDirty != isDirty)
        {
          this.FirePropertyChanged(() => this.IsDirty);
        }
      }
    }

    /// <inheritdoc />
    public override void Save()
    {
      // A clean item writes nothing.
      if (!this.IsDirty)
      {
        return;
      }

      // The write target is chosen in this order: property description, then properties node, then
      // owner plus property name. With none of these, Save throws.
      var propertyDescription = this.PropertyOwner as IPropertyDescription;
      var propertyNode = this.PropertyOwner as IPropertiesNode;

      if (propertyDescription != null)
      {
        this.ReadWriteAccessService.Save(propertyDescription, this.Value);
      }
      else if (propertyNode != null)
      {
        this.ReadWriteAccessService.Save(propertyNode, this.Value);
      }
      else if (!string.IsNullOrEmpty(this.PropertyName))
      {
        this.ReadWriteAccessService.Save(this.PropertyOwner, this.PropertyName, this.Value);
      }
      else
      {
        throw new InvalidOperationException("Nothing to save");
      }

      // The baseline only moves after the write succeeds. If the write throws, the item stays
      // dirty.
      this.originalValue = this.currentValue;
      this.FirePropertyChanged(() => this.IsDirty);
    }
  }
}
