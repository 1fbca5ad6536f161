namespace BelneVel.MadaConfiguration.Model
{
  using System;
  using System.Collections.Generic;
  using Syritia.ObjectStore;
  using JetBrains.Annotations;
  using BelneVel.Atoms;
  using BelneVel.AtomsServices.AccessRights;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.AtomsServices.PropertiesNodeHandling;
  using BelneVel.MadaConfiguration.Interfaces;

  /// <summary>
  ///   Wrapper class for a property description.
  /// </summary>
  /// <typeparam name="T">Type of the stored value.</typeparam>
  public partial class PropertyDescription<T> : IPropertyModelBase, IProperty<T>
  {
    #region typeSpecificHandling

    /// <summary>
    /// Passes default(T) as the default, so a missing property reads as null or zero.
    /// </summary>
    public PropertyDescription(
      IPropertiesAccessor propertiesAccessor,
      IAccessRightsManager accessRightsManager,
      string path)
      : this(propertiesAccessor, accessRightsManager, path, default(T))
    {
    }

    public PropertyDescription(
      IPropertiesAccessor propertiesAccessor,
      IAccessRightsManager accessRightsManager,
      string path,
      T defaultValue)
      : this(propertiesAccessor, path, defaultValue)
    {
      this.AccessRightsManager = accessRightsManager;
    }
    #endregion

    #region constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="PropertyDescription{T}" /> class.
    /// </summary>
    /// <param name="propertiesAccessor">The properties accessor</param>
    /// <param name="path">The path for storing.</param>
    /// <param name="defaultValue">The value to set if value does not yet exist.</param>
    public PropertyDescription(IPropertiesAccessor propertiesAccessor, string path, T defaultValue)
    {
      // No access rights manager is set here, so IsVisible, IsWriteable, IsRestorable on an
      // existing property and SetAccessRight need one of the other constructors.
      this.PropertiesAccessor = propertiesAccessor;
      this.Path = path;
      this.DefaultValue = defaultValue;
    }

    #endregion

    #region properties

    /// <summary>
    ///   <c>true</c> if this instance exists otherwise <c>false</c>
    /// </summary>
    public bool Exists => this.PropertiesAccessor.PropertyExists(this.Path);

    /// <summary>
    ///   <c>true</c> if [is expandable]; otherwise, <c>false</c>.
    /// </summary>
    [Obsolete("Use Not(IsVisible) of chield elements instead.")]
    public bool IsExpandable => true;

    /// <summary>
    ///   <c>true</c> if [is restorable]; otherwise, <c>false</c>.
    /// </summary>
    public bool IsRestorable => this.Exists ? this.AccessRightsManager.IsRestorable(this.Property) : true;

    /// <summary>
    ///   <c>true</c> if [is visible]; otherwise, <c>false</c>.
    /// </summary>
    public bool IsVisible => this.AccessRightsManager.IsVisible(this.Property);

    /// <summary>
    ///   <c>true</c> if [is write able]; otherwise, <c>false</c>.
    /// </summary>
    public bool IsWriteable => this.AccessRightsManager.IsWritable(this.Property);

    /// <summary>
    ///   Gets the name.
    /// </summary>
    public string Name => this.Exists ? this.PropertiesAccessor.GetPropertyDescription(this.Path).SimpleName() : string.Empty;

    /// <summary>
    ///   Gets the value.
    /// </summary>
    public virtual T Value
    {
      // Reads fall back to DefaultValue while nothing is stored at Path; nothing is written until
      // the setter runs.
      get => !this.Exists ? this.DefaultValue : this.PropertiesAccessor.GetPropertyValue<T>(this.Path);
      set => this.SetValueInternal(value);
    }

    /// <summary>
    ///   Gets the path.
    /// </summary>
    public string Path { get; private set; }

    #endregion

    #region public methods

    /// <summary>
    ///   Sets the value when the context allows writing.
    /// </summary>
    public bool SetValue(IEnvironmentContext context, T value)
    {
      if (!this.IsAllowedToWrite(context))
      {
        return false;
      }

      this.Value = value;
      return true;
    }

    /// <summary>
    /// Property is null while the path does not exist, so metadata can only be added after a value
    /// has been written.
    /// </summary>
    public void AddMetaData(string key, object value) => this.Property.SetMetaDataValue(key, value);

    /// <summary>
    ///   Removes this instance.
    /// </summary>
    public void Remove()
    {
      if (this.Exists)
      {
        this.Property.Remove();
      }
    }

    /// <summary>
    ///   Determines whether this instance is allowed to write the specified context.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <returns><c>true</c> if this </returns>
    public bool IsAllowedToWrite([NotNull] IEnvironmentContext context)
    {
      if (context == null)
      {
        throw new ArgumentNullException(nameof(context));
      }

      // In the two back-to-model environments a write is allowed only when IsRestorable holds; in
      // every other environment it is always allowed.
      return (context.EnvironmentInfo != EnvironmentInfo.WoVBackToModel &&
              context.EnvironmentInfo != EnvironmentInfo.KrcBackToModel) ||
             this.IsRestorable;
    }

    /// <summary>
    ///   Sets the value and access rights.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="value">The value.</param>
    /// <param name="accessRightEntries">The access right entries.</param>
    /// <returns><c>true</c> if [is write able]; otherwise, <c>false</c>.</returns>
    public bool SetValueAndAccessRights(
      IEnvironmentContext context,
      T value,
      IList<AccessRightEntry> accessRightEntries)
    {
      // The value is set before the access rights, and the result reflects only the value write,
      // not the rights.
      var isWritable = this.SetValue(context, value);

      this.SetAccessRights(context, accessRightEntries);

      return isWritable;
    }

    /// <summary>
    ///   Sets the access rights.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="accessRightEntries">The access right entries.</param>
    public void SetAccessRights(IEnvironmentContext context, IList<AccessRightEntry> accessRightEntries)
    {
      // Entries are applied in list order, so a later entry for the same tool guid is applied
      // after the earlier one.
      foreach (var accessRight in accessRightEntries)
      {
        this.SetAccessRight(context, accessRight.ToolGuid, accessRight.AccessRightsToReset, accessRight.AccessRightsToSet);
      }
    }

    /// <summary>
    ///   Sets the access right.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="toolGuid">The tool unique identifier.</param>
    /// <param name="accessRightsToReset">The access rights to reset.</param>
    /// <param name="accessRightsToSet">The access rights to set.</param>
    public void SetAccessRight(
      IEnvironmentContext context,
      Guid toolGuid,
      AccessRights accessRightsToReset,
      AccessRights accessRightsToSet)
    {
      // Access rights change only with no context or in the None or WorkVisual environment; in any
      // other environment the call does nothing.
      if (context == null || context.EnvironmentInfo == EnvironmentInfo.None || context.EnvironmentInfo == EnvironmentInfo.WorkVisual)
      {
        this.AccessRightsManager.SetAccessRightsForTool(this.Property, toolGuid, accessRightsToReset, accessRightsToSet);
      }
    }

    #endregion

    #region private properties

    /// <summary>
    ///   Gets the property description, or <c>null</c> if not <see cref="Exists">exists</see>.
    /// </summary>
    public IPropertyDescription Property => this.Exists
      ? this.PropertiesAccessor.GetPropertyDescription(this.Path)
      : null;

    /// <summary>
    ///   Gets the access rights, or an empty <see cref="List{T}" />, if not <see cref="Exists">exists</see>.
    /// </summary>
    public IEnumerable<IAccessRight> AccessRights => this.Exists
      ? this.PropertiesAccessor.GetPropertyDescription(this.Path).AccessRights
      : new List<IAccessRight>();

    /// <summary>
    ///   Gets the access rights manager.
    /// </summary>
    public IAccessRightsManager AccessRightsManager { get; private set; }

    /// <summary>
    ///   Gets the default value.
    /// </summary>
    protected T DefaultValue { get; private set; }

    /// <summary>
    ///   Gets the properties accessor.
    /// </summary>
    protected IPropertiesAccessor PropertiesAccessor { get; private set; }

    #endregion

    #region overrides

    /// <inheritdoc />
    public override string ToString() => $"Value: {this.Value}, Type: {typeof(T).Name}, Path: {this.Path}";

    #endregion

    #region private methods

    /// <summary>
    /// Order matters: Exists must be checked before the value is written, so the first value
    /// written becomes the stored DefaultValue metadata.
    /// </summary>
    private void SetValueInternal(T value)
    {
      if (!this.Exists)
      {
        this.PropertiesAccessor.SetPropertyMetadataValue(this.Path, "DefaultValue", value);
      }

      // The type name is rewritten on every set, so the metadata always shows the T of the last
      // writer.
      this.PropertiesAccessor.SetPropertyMetadataValue(this.Path, "Type", typeof(T).FullName);

      this.PropertiesAccessor.SetPropertyValue(this.Path, value);
    }

    #endregion
  }
}
