/*
 * Abstract base for one editable parameter of a domain object in the configuration UI. The
 * constructor requires an owner, a service provider that supplies access-rights and
 * read/write-access services, and a resource resolver. Display texts (name, description, group)
 * are resolved from keys, unless they have been overridden. Visibility and writability are asked
 * of the two access services. Validation errors come from an optional custom error or from a
 * shared validation context. Subclasses provide the dirty state, the value and the write-back, and
 * raise IsDirtyChanged through RaiseIsDirtyChanged.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.Atoms;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.DataAccess;
using BelneVel.Common.LockHandling;

namespace BelneVel.MadaConfiguration.ViewModel
{
    /// <summary>
    /// IDataErrorInfo is answered from Error for every column.
    /// </summary>
    public abstract class PropertyViewModel : NotifyPropertyChanged, ICanSave, IValidationContextMember, IDataErrorInfo
    {
        /// <summary>
        /// Metadata key that the owner may carry to choose the parameter's group.
        /// </summary>
        private const string MetaDataGroup = "Group";

        /// <summary>
        /// Caches the group key after the first lookup, or holds an explicitly set key.
        /// </summary>
        private string groupKey;
        private string highlightingText;
        /// <summary>
        /// When null or empty, the description falls back to the resource lookup.
        /// </summary>
        private string overrittenDescription;
        /// <summary>
        /// When not null, even if empty, the name is used as is.
        /// </summary>
        private string overrittenName;
        /// <summary>
        /// Null means the getter hands out an always-true default condition.
        /// </summary>
        private LockCondition parameterLockCondition;
        private string parameterType;
        private string resourceKey;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PropertyViewModel" /> class.
        /// </summary>
        /// <param name="propertyOwner">The property owner.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resource resolver method.</param>
        /// <param name="canParameterEditCondition"></param>
        /// <exception cref="System.ArgumentNullException">propertyOwner - Argument cannot be null</exception>
        protected PropertyViewModel([NotNull] IDomainObject propertyOwner, [NotNull] IServiceProvider serviceProvider,
            Func<string, string> resolveResource, LockCondition canParameterEditCondition)
            : this(propertyOwner, null, serviceProvider, resolveResource, canParameterEditCondition)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PropertyViewModel" /> class.
        /// </summary>
        /// <param name="propertyOwner">The property owner.</param>
        /// <param name="propertyName">The name of the used property</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="resolveResource">The resource resolver method.</param>
        /// <param name="canParameterEditCondition"></param>
        protected PropertyViewModel([NotNull] IDomainObject propertyOwner, string propertyName,
            [NotNull] IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition)
        {
            // Checks run in order: owner, provider, the two required services, then the resolver.
            // A missing service therefore fails before a null resolver is reported.
            if (propertyOwner == null)
            {
                throw new ArgumentNullException("propertyOwner");
            }

            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            this.AccessRightsManager = serviceProvider.GetService(typeof(IAccessRightsManager)) as IAccessRightsManager;
            if (this.AccessRightsManager == null)
            {
                // Visibility and writability checks depend on this service, so construction fails
                // without it.
                throw new Syritia.Components.ServiceNotFoundException("IAccessRightsManager");
            }

            this.ReadWriteAccessService = serviceProvider.GetService(typeof(IReadWriteAccessService)) as IReadWriteAccessService;
            if (this.ReadWriteAccessService == null)
            {
                // IsWritable also needs this service, so it is required as well.
                throw new Syritia.Components.ServiceNotFoundException("IReadWriteAccessService");
            }

            if (resolveResource == null)
            {
                throw new ArgumentNullException("resolveResource");
            }


            this.ResolveResource = resolveResource;

            this.PropertyOwner = propertyOwner;
            this.ServiceProvider = serviceProvider;
            // Null when built through the constructor without a property name.
            this.PropertyName = propertyName;
            this.ParameterLockCondition = canParameterEditCondition;
        }

        public event EventHandler IsDirtyChanged;

        #region IValidationContextMember Members

        /// <summary>
        /// When null, the parameter counts as valid and reports no validation error.
        /// </summary>
        public IValidationContext ValidationContext { get; set; }

        #endregion

        /// <summary>
        ///     When implemented in a derived class, the dirty state of the view model is returned
        /// </summary>
        public abstract bool IsDirty { get; }

        public IAccessRightsManager AccessRightsManager { get; private set; }

        public virtual string Description
        {
            get
            {
                // Appends "Info" to the resource key, so the key "Error Parameter" resolves "Error
                // ParameterInfo".
                if (string.IsNullOrEmpty(overrittenDescription))
                {
                    return ResolveResource(ResourceKey + "Info");
                }
                return overrittenDescription;
            }
            set { overrittenDescription = value; }
        }

        public virtual string Error
        {
            get
            {
                // A custom error takes precedence over the validation context.
                if (!string.IsNullOrEmpty(CustomError))
                {
                    return CustomError;
                }

                if (ValidationContext != null)
                {
                    return ValidationContext.GetError(this);
                }

                return null;
            }
        }

        public string this[string columnName]
        {
            // Every column gets the same whole-parameter error.
            get { return Error; }
        }

        public string Group
        {
            // Resolved on each read, so a culture change shows up after
            // UpdateCultureDependentValues.
            get { return ResolveResource(GroupKey); }
        }

        public string GroupKey
        {
            get
            {
                // A found group key is computed once and then kept.
                if (groupKey != null)
                {
                    return groupKey;
                }

                // Defaults to "GeneralParameters". The owner's "Group" metadata is checked as a
                // property description first and then as a properties node.
                groupKey = "GeneralParameters";

                var propDesc = PropertyOwner as IPropertyDescription;
                if (propDesc != null && propDesc.ContainsMetaData(MetaDataGroup))
                {
                    groupKey = propDesc.GetMetaDataValue<string>(MetaDataGroup);
                }
                else
                {
                    var node = PropertyOwner as IPropertiesNode;
                    if (node != null && node.ContainsMetaData(MetaDataGroup))
                    {
                        groupKey = node.GetMetaDataValue<string>(MetaDataGroup);
                    }
                }

                // If the metadata value was null, the field stays null, so the lookup repeats on
                // the next read while this still returns the default.
                return groupKey ?? "GeneralParameters";
            }
            set { groupKey = value; }
        }

        public string HighlightingText
        {
            get { return highlightingText; }
            set
            {
                // Equal values are skipped so no redundant notification is sent.
                if (highlightingText == value)
                {
                    return;
                }

                highlightingText = value;
                FirePropertyChanged(() => HighlightingText);
            }
        }

        public string Id
        {
            // The id is simply the resource key.
            get { return ResourceKey; }
        }

        public virtual bool IsValid
        {
            // Valid when there is no context or the context reports no error.
            get { return ValidationContext == null || ValidationContext.GetError(this) == null; }
        }

        public virtual bool IsVisible
        {
            // Delegates to the access-rights manager; the owner is never null after construction.
            get { return PropertyOwner != null && AccessRightsManager.IsVisible(PropertyOwner); }
        }

        public virtual bool IsWritable
        {
            get
            {
                // Writable only if both the access-rights manager and the read/write service allow
                // it.
                return PropertyOwner != null &&
                    AccessRightsManager.IsWritable(PropertyOwner) &&
                    ReadWriteAccessService.IsWriteable(PropertyOwner);
            }
        }

        public virtual string Name
        {
            get
            {
                // An override, even an empty one, wins over the resource key.
                if (overrittenName != null)
                {
                    return overrittenName;
                }

                // Without a resource key the name is empty and the resolver is not called.
                if (string.IsNullOrEmpty(ResourceKey))
                {
                    return string.Empty;
                }
                return ResolveResource(ResourceKey);
            }
            set { overrittenName = value; }
        }


        public LockCondition ParameterLockCondition
        {
            // When unset, each read returns a new condition whose predicate always returns true;
            // it is not stored.
            get { return parameterLockCondition ?? new SimpleLockCondition(o => true, null, null); }
            set
            {
                // Compares with the stored field, not with the default the getter would return.
                if (parameterLockCondition == value)
                    return;
                parameterLockCondition = value;
                this.FirePropertyChanged(() => ParameterLockCondition);
            }
        }

        public string ParameterType
        {
            get { return parameterType; }
            set
            {
                if (parameterType == value)
                {
                    return;
                }

                // Subclasses set this to tell the UI which editor to use, for example
                // "NumericInt".
                parameterType = value;
                FirePropertyChanged(() => ParameterType);
            }
        }

        public string PropertyName { get; private set; }

        public IDomainObject PropertyOwner { get; private set; }

        public string ResourceKey
        {
            get { return resourceKey; }
            set
            {
                if (resourceKey == value)
                {
                    return;
                }

                resourceKey = value;
                // Name and Description are derived from the key, so they are notified along with
                // it.
                FirePropertyChanged(() => ResourceKey, () => Name, () => Description);
            }
        }

        /// <summary>
        /// Kept from construction and used by subclasses to look up further services.
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }

        protected IReadWriteAccessService ReadWriteAccessService { get; private set; }
        protected Func<string, string> ResolveResource { get; private set; }

        /// <summary>
        /// Set by subclasses; a non-empty value overrides the validation context in Error.
        /// </summary>
        protected string CustomError { get; set; }

        /// <summary>
        ///     Converts the current view model value to a string representation.
        /// </summary>
        /// <returns>A string representation of the current view model value.</returns>
        public override string ToString()
        {
            // For example "Speed ( IsDirty=True )".
            return String.Format("{0} ( IsDirty={1} )", Name, IsDirty);
        }

        /// <summary>
        ///     When implemented in a derived class, this method restores the enclosed domain object values.
        /// </summary>
        /// <remarks>
        ///     This method does nothing in the base class.
        /// </remarks>
        public virtual void UndoChanges()
        {
        }

        /// <summary>
        ///     Validates the current view model value.
        /// </summary>
        /// <param name="informAllContextMembers">indicates whether all context menbers shall be informed.</param>
        public virtual void Validate(bool informAllContextMembers)
        {
            // Without a context, nothing is validated and IsValid is not re-notified.
            if (ValidationContext == null)
            {
                return;
            }

            // Only when asked does the context validate this member against the others; IsValid is
            // re-notified either way.
            if (informAllContextMembers && ValidationContext != null)
            {
                ValidationContext.Validate(this);
            }

            FirePropertyChanged(() => IsValid);
        }

        /// <summary>
        /// Call after the UI culture changes so that bindings re-read the texts resolved from
        /// resources.
        /// </summary>
        public virtual void UpdateCultureDependentValues()
        {
            FirePropertyChanged(() => Group);
            FirePropertyChanged(() => Name);
            FirePropertyChanged(() => Description);
        }

        /// <summary>
        ///     When implemeted in a derived class, returns the name of the group that the view model belongs to.
        /// </summary>
        /// <returns>returns the name of the group that the view model belongs to.</returns>
        protected virtual string ProvideGroupName()
        {
            // The base implementation supplies no group name.
            return null;
        }

        protected void RaiseIsDirtyChanged()
        {
            // Copies the delegate first so a handler removed between check and call cannot cause a
            // null invocation.
            var isDirtyChanged = IsDirtyChanged;
            if (isDirtyChanged != null)
            {
                isDirtyChanged.Invoke(this, EventArgs.Empty);
            }
        }

        #region Generic Information for Save / Load / IPropertyViewModel etc.

        /// <summary>
        /// Returns the current edited value as an object.
        /// </summary>
        public abstract object GetValue();

        #endregion Generic Information for Save / Load / IPropertyViewModel etc.

        /// <summary>
        ///     When implemented in a derived class this method writes the view model value back to the managed model element value.
        /// </summary>
        public abstract void Save();
    }
}
