/*
 * Adapts one command parameter to an observable property descriptor for an inline form editor. The
 * constructor copies name, type, display name, visibility, read-only state and group from the
 * parameter and registers editor metadata: allowed values, validation, unit, image, button,
 * multi-select and group/category actions. Events from the parameter keep the display name,
 * visibility, read-only state and allowed values current and signal value changes, until `Dispose`
 * unsubscribes. A parameter carrying checkable values is exposed as a list of `SelectableValue`
 * and written back through that attribute's conversion handler; any other parameter passes its
 * value straight through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.TechnologyCore.Statements;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ParameterAttributes;

namespace LanviTix.Programming.TechnologyCore
{
    public sealed class InlineFormPropertyDescriptor : AdaptablePropertyDescriptor, IDisposable
    {
        /// <summary>
        /// Owned by the caller; this class subscribes to its events and leaves it otherwise
        /// untouched.
        /// </summary>
        private readonly ICommandParameter parameter;

        private string displayName;
        /// <summary>
        /// Set by either dispose path; once true, events are no longer detached again.
        /// </summary>
        private bool disposed;
        private string group;
        private bool isReadOnly;
        private bool isVisible;

        public InlineFormPropertyDescriptor(ICommandParameter parameter)
        {
            this.parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));

            // Metadata must exist before the `Set…` calls below, because they write into it
            // through `PropertyDescriptorMetadata`.
            Metadata = new ObservableDictionary<string, object>();

            Name = parameter.Name;
            // Fixed for the life of the descriptor: later attribute changes do not switch it
            // between the list type and the parameter's own type.
            PropertyType = GetParameterType(parameter);
            DisplayName = parameter.GetDisplayName();
            IsVisible = parameter.IsVisible();
            IsReadOnly = parameter.IsReadonly();
            // The parameter's group is stored as `Category`; the `Group` property is not filled
            // here.
            Category = parameter.GetGroup(() => null);

            SetAllowedValues();
            SetValidation();
            SetUnit();
            SetImage();
            SetButton();
            SetCheckableValues();
            SetGroupActions();
            SetCategoryActions();

            // Subscribed last, after all state is set, so handlers never see a half-built
            // descriptor.
            parameter.ParameterChanged += OnParameterChanged;
            parameter.AttributeChanged += OnParameterAttributesChanged;
        }

        public override string Category { get; set; }

        public override string Description { get; set; }

        public override string DisplayName
        {
            get => displayName;
            set
            {
                // Equal values return early so `PropertyChanged` fires only on a real change,
                // including the calls made in the constructor and in
                // `OnParameterAttributesChanged`.
                if (value == displayName) { return; }

                displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public override string Group
        {
            get => group;
            set
            {
                if (value == group) { return; }

                group = value;
                OnPropertyChanged(nameof(Group));
            }
        }

        public override bool IsReadOnly
        {
            get => isReadOnly;
            set
            {
                if (value == isReadOnly) { return; }

                isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        public override bool IsVisible
        {
            get => isVisible;
            set
            {
                if (value == isVisible) { return; }

                isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public override IDictionary<string, object> Metadata { get; set; }

        public override string Name { get; }

        public override Type PropertyType { get; }

        public override object Value
        {
            get
            {
                if (parameter.TryGetAttribute(out ICheckableValues checkableValues))
                {
                    // Each read builds a new list from the attribute's current values, so edits to
                    // a returned list do not reach the parameter until it is assigned back.
                    return CreateSelectableValues(checkableValues);
                }

                return parameter.Value;
            }
            set
            {
                if (parameter.TryGetAttribute(out ICheckableValues checkableValues))
                {
                    // Checkable parameters bypass the plain assignment; the handler computes the
                    // parameter's value from the selection.
                    ApplySelectedValues(value, checkableValues);
                    return;
                }

                parameter.Value = value;
            }
        }

        ~InlineFormPropertyDescriptor()
        {
            // Finalization passes false, so event handlers are not touched from the finalizer
            // thread.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private static List<SelectableValue> CreateSelectableValues(ICheckableValues checkableValues)
        {
            // Copies value, display name, checked and editable state of every checkable value,
            // keeping their order.
            return checkableValues.Values.Select(x => new SelectableValue(x.Value, x.DisplayName, x.IsChecked, x.IsEditable)).ToList();
        }

        private static Type GetParameterType(ICommandParameter parameter)
        {
            if (parameter.TryGetAttribute<ICheckableValues>(out _))
            {
                // Matches the list returned by `Value` and the multi-select combo box set in
                // `SetCheckableValues`.
                return typeof(IList<SelectableValue>);
            }

            return parameter.Type;
        }

        private void ApplySelectedValues(object value, ICheckableValues checkableValues)
        {
            var selectableValues = CreateCheckableValues(value as IList<SelectableValue>).ToList();

            // The converted value is assigned before `checkableValues.Values` is replaced, so
            // `ParameterChanged` handlers still see the old checkable values on the attribute.
            parameter.Value = checkableValues.ValueConversionHandler(selectableValues);

            checkableValues.Values = selectableValues;
        }

        /// <summary>
        /// A lazy iterator: nothing is built until enumerated, which `ApplySelectedValues` forces
        /// with `ToList` so the same instances are passed to the handler and stored.
        /// </summary>
        internal static IEnumerable<CheckableValue> CreateCheckableValues(IList<SelectableValue> selectables)
        {
            foreach (SelectableValue x in selectables)
            {
                yield return new CheckableValue(x.DisplayName, x.Value)
                                 {
                                     IsChecked = x.IsSelected,
                                     IsEditable = x.IsEditable,
                                 };
            }
        }

        private void DetachFromEvents()
        {
            // Guards against removing the handlers a second time after disposal.
            if (disposed) { return; }

            parameter.ParameterChanged -= OnParameterChanged;
            parameter.AttributeChanged -= OnParameterAttributesChanged;
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    DetachFromEvents();
                }
            }

            // Set after the `disposing` branch because `DetachFromEvents` checks this flag and
            // would otherwise return without detaching.
            disposed = true;
        }

        private void OnParameterAttributesChanged(object sender, AttributeChangedEventArgs e)
        {
            // Unit, image, button and actions are not refreshed here; only these three states and,
            // for an allowed-values attribute, the value list.
            DisplayName = parameter.GetDisplayName();
            IsVisible = parameter.IsVisible();
            IsReadOnly = parameter.IsReadonly();
            if (e.Attribute is IAllowedValues)
            {
                SetAllowedValues();
            }
        }

        private void OnParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            // Only announces the change; the new value is read on demand through `Value`.
            RaiseValueChanged();
        }

        private void SetAllowedValues()
        {
            var possibleValue = parameter.GetAllowedValues();
            // No allowed-values metadata is written when the parameter has none, so a list set
            // earlier stays as it was.
            if (possibleValue is null)
            {
                return;
            }

            List<AllowedValue> allowedValues = new List<AllowedValue>();
            foreach (PossibleValue item in possibleValue)
            {
                // Converts each possible value into the editor's `AllowedValue` form, keeping
                // value, display name, description and order.
                allowedValues.Add(new AllowedValue(item.Value, item.DisplayName, item.Description));
            }

            PropertyDescriptorMetadata.SetAllowedValues(this, allowedValues);
        }

        private void SetButton()
        {
            if (parameter.TryGetAttribute(out IActionDescription action))
            {
                // The callback is captured now and receives this descriptor's parameter when the
                // button is pressed.
                PropertyDescriptorMetadata.UseButton(this, () => { action?.Callback(parameter); });
            }
        }

        private void SetCategoryActions()
        {
            PropertyDescriptorMetadata.SetCategoryActions(this, PropertiesResolverLogic.ComputeCategoryActions(parameter));
        }

        private void SetCheckableValues()
        {
            if (parameter.TryGetAttribute<ICheckableValues>(out _))
            {
                PropertyDescriptorMetadata.UseMultiSelectComboBox(this);
            }
        }

        private void SetGroupActions()
        {
            PropertyDescriptorMetadata.SetGroupActions(this, PropertiesResolverLogic.ComputeGroupActions(parameter));
        }

        private void SetImage()
        {
            if (parameter.TryGetAttribute(out IDisplayOptions displayOptions) &&
                displayOptions.ControlType == ControlType.Image)
            {
                // Only an image display option registers the image editor; other control types add
                // nothing here.
                PropertyDescriptorMetadata.UseImage(this, displayOptions.ShowDisplayName);
            }
        }

        private void SetUnit()
        {
            // The fallback delegate makes a missing unit come back as null, so no unit metadata is
            // set.
            var unit = parameter.GetUnit(() => null);
            if (unit != null)
            {
                PropertyDescriptorMetadata.SetUnit(this, unit);
            }
        }

        private void SetValidation()
        {
            PropertyDescriptorMetadata.AddValidation(this, Validate);
        }

        /// <summary>
        /// Null means valid; otherwise the messages are joined one per line, e.g. two messages "a"
        /// and "b" give "a", newline, "b". An exception thrown during validation is reported as its
        /// message instead of propagating.
        /// </summary>
        private string Validate(object value)
        {
            try
            {
                var result = parameter.ValidateValue(value);

                if (result.Any())
                {
                    return string.Join(Environment.NewLine, result);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return null;
        }
    }
}
