using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LanviTix.Properties.Validation;
using TelveVo.Create3D;

namespace LanviTix.Properties
{
    /// <summary>
    /// Represents a <see cref="PropertyDescriptor"/> read from a <see cref="IProperty"/>.
    /// Use the constructor to create an instance.
    /// </summary>
    public class SimPropertyDescriptor : AdaptablePropertyDescriptor
    {
        /// <summary>
        /// Group starts null and is never taken from the simulator property, unlike category,
        /// visibility, read-only state and description.
        /// </summary>
        private string group = null;
        private string category = null;
        private bool isReadOnly;
        private bool isVisible;
        private IDictionary<string, object> metadata;
        private string description;
        /// <summary>
        /// These flags record that a caller set a value; once set, changes from the simulator
        /// property no longer overwrite it.
        /// </summary>
        private bool isIsVisibleOverwritten;
        private bool isIsReadOnlyOverwritten;
        private bool isCategoryOverwritten;
        private bool isDescriptionOverwritten;
        private string displayName;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimPropertyDescriptor"/> class.
        /// </summary>
        /// <param name="originalProperty">Property</param>
        public SimPropertyDescriptor(IProperty originalProperty) : base()
        {
            // Must be assigned before the fields below, which read from it.
            OriginalProperty = originalProperty;

            this.group = null;
            this.category = originalProperty.Category;
            // A name like "A::B" becomes "B"; names with more than one separator keep their full
            // form.
            Name = this.GetOriginalName(OriginalProperty.Name);
            this.isReadOnly = OriginalProperty.IsReadOnly;
            this.isVisible = OriginalProperty.IsVisible;
            // Keys are matched case-insensitively, so "Unit" and "unit" are the same entry.
            this.metadata = new ObservableDictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
            this.description = OriginalProperty.Description;

            // A weak handler keeps the simulator property from holding this descriptor alive after
            // the grid drops it.
            WeakEventManager<INotifyPropertyChanged, PropertyChangedEventArgs>.AddHandler(
                    originalProperty,
                    nameof(INotifyPropertyChanged.PropertyChanged),
                    this.OnOriginalPropertyChanged);

            // Runs after metadata is created because it writes units, allowed values and
            // validation into it.
            this.AddMetadata();
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override Type PropertyType => this.OriginalProperty.PropertyType;

        /// <summary>
        /// Gets or sets the group to which the property belongs. Use <see cref="Properties.Category"/> if
        /// the property is to be placed in a category.
        /// </summary>
        public override string Group
        {
            get => this.group;
            set
            {
                if (value == this.group)
                {
                    return;
                }

                this.group = value;

                this.OnPropertyChanged(nameof(this.Group));
            }
        }

        /// <summary>
        /// Gets or sets the name of the category to which the property belongs. A
        /// null value or an empty string places the property in the miscellaneous category.
        /// </summary>
        public override string Category
        {
            get => this.category;
            set
            {
                // The flag is set even when the value is unchanged, so assigning the current
                // category still stops later syncing from the simulator.
                this.isCategoryOverwritten = true;

                if (value == this.category)
                {
                    return;
                }

                this.category = value;

                this.OnPropertyChanged(nameof(this.Category));
            }
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public override string Name { get; }

        /// <summary>
        /// Gets or sets the friendly name of the property.
        /// </summary>
        public override string DisplayName
        {
            get { return this.displayName; }
            set
            {
                if (value == displayName)
                {
                    return;
                }
                displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the property is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            get => this.isReadOnly;
            set
            {
                // Any assignment, even an equal value, pins the read-only state against the
                // simulator's changes.
                this.isIsReadOnlyOverwritten = true;

                if (value == this.isReadOnly)
                {
                    return;
                }

                this.isReadOnly = value;

                this.OnPropertyChanged(nameof(this.IsReadOnly));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the property is visible inside of the PropertyGrid.
        /// </summary>
        public override bool IsVisible
        {
            get => this.isVisible;
            set
            {
                // Any assignment, even an equal value, pins visibility against the simulator's
                // changes.
                this.isIsVisibleOverwritten = true;

                if (value == this.isVisible)
                {
                    return;
                }

                this.isVisible = value;

                this.OnPropertyChanged(nameof(this.IsVisible));
            }
        }

        /// <summary>
        /// Gets or sets the value of the property.
        /// </summary>
        public override object Value
        {
            // The value is never cached; it is read from and written to the simulator property
            // directly.
            get => this.OriginalProperty.Value;
            set => this.OriginalProperty.Value = value;
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public override string Description
        {
            get => this.description;
            set
            {
                // Any assignment pins the description against the simulator's changes.
                this.isDescriptionOverwritten = true;

                if (value == this.description)
                {
                    return;
                }

                this.description = value;

                this.OnPropertyChanged(nameof(this.Description));
            }
        }

        /// <summary>
        /// Gets or sets the property's metadata.
        /// </summary>
        public override IDictionary<string, object> Metadata
        {
            get => this.metadata;
            set
            {
                // Comparison is by reference, so replacing it with an equal-content dictionary
                // still raises a change.
                if (Equals(value, this.metadata))
                {
                    return;
                }

                this.metadata = value;

                this.OnPropertyChanged(nameof(this.Metadata));
            }
        }

        /// <summary>
        /// Gets the original <see cref="IProperty"/>.
        /// </summary>
        public IProperty OriginalProperty { get; }

        private string GetOriginalName(string originalPropertyName)
        {
            if (!originalPropertyName.Contains("::"))
            {
                return originalPropertyName;
            }

            // Empty pieces are dropped, so "::B" yields one part and the name stays unchanged.
            var originalPropertyNameSplit = originalPropertyName.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
            return originalPropertyNameSplit.Length == 2 ? originalPropertyNameSplit[1] : originalPropertyName;
        }

        private void AddMetadata()
        {
            var unit = this.OriginalProperty.Unit?.Suffix;
            if (!string.IsNullOrEmpty(unit))
            {
                this.SetUnit(unit);
            }

            if (this.OriginalProperty.AllowedValues != null && this.OriginalProperty.AllowedValues.Count > 0)
            {
                // The localized name is shown when present, else the raw name.
                this.SetAllowedValues(this.OriginalProperty.AllowedValues.Select(a => new AllowedValue(a.Value, string.IsNullOrEmpty(a.LocalizedName) ? a.Name : a.LocalizedName)));
            }

            if (this.OriginalProperty.AllowedMaximum != null)
            {
                // Maximum and minimum are separate rules, so a value can fail either bound on its
                // own.
                this.AddValidation(new MaximumValidationRule(this.OriginalProperty.AllowedMaximum, this.OriginalProperty.PropertyType));
            }

            if (this.OriginalProperty.AllowedMinimum != null)
            {
                this.AddValidation(new MinimumValidationRule(this.OriginalProperty.AllowedMinimum, this.OriginalProperty.PropertyType));
            }
        }

        /// <summary>
        /// Forwards simulator changes to grid bindings; properties the caller has overwritten are
        /// ignored.
        /// </summary>
        private void OnOriginalPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(this.OriginalProperty.Value):
                    this.OnPropertyChanged(nameof(this.Value));
                    break;

                case nameof(this.OriginalProperty.IsVisible):
                    if (this.isIsVisibleOverwritten)
                    {
                        break;
                    }

                    this.isVisible = this.OriginalProperty.IsVisible;
                    this.OnPropertyChanged(nameof(this.IsVisible));
                    break;

                case nameof(this.OriginalProperty.IsReadOnly):
                    if (this.isIsReadOnlyOverwritten)
                    {
                        break;
                    }

                    this.isReadOnly = this.OriginalProperty.IsReadOnly;
                    this.OnPropertyChanged(nameof(this.IsReadOnly));
                    break;

                case nameof(this.OriginalProperty.Category):
                    if (this.isCategoryOverwritten)
                    {
                        break;
                    }

                    this.category = this.OriginalProperty.Category;
                    this.OnPropertyChanged(nameof(this.Category));
                    break;

                case nameof(this.OriginalProperty.Description):
                    if (this.isDescriptionOverwritten)
                    {
                        break;
                    }

                    this.description = this.OriginalProperty.Description;
                    this.OnPropertyChanged(nameof(this.Description));
                    break;
            }
        }
    }
}
