/*
 * Holds an editable value of type TV for one configuration property and keeps it in step with its
 * text form, so the user may type text that does not parse yet. The value is read from a property
 * description, a properties node or a reflected property of a domain object. Original value and
 * text are kept beside the current ones, and IsDirty compares both pairs. Setting Value or
 * CurrentValueText updates the other side and refreshes the error through the optional validation
 * context. The dirty notification is raised only when dirtiness flips. Save writes through
 * ReadWriteAccessService by owner kind and makes the current state the new original.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;
using BelneVel.AtomsServices.AccessRights;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.Model;
using BelneVel.MadaConfiguration.DataAccess;

namespace BelneVel.MadaConfiguration.ViewModel
{
    public class PropertyViewModelGeneric<TV> : PropertyViewModel
    {
        protected TV currentValue;
        private TV originalValue;

        private string currentValueText;
        private string originalValueText;

        public PropertyViewModelGeneric([NotNull] IPropertyDescription propertyOwner, [NotNull] IServiceProvider serviceProvider,
                                        Func<string, string> resolveResource, LockCondition canParameterEditCondition) :

            base(propertyOwner, "Value", serviceProvider, resolveResource, canParameterEditCondition)
        {
            // The resource key is the part of the name after the first '#', e.g. "Group#Speed"
            // gives "Speed"; with no '#' IndexOf returns -1 and the whole name is used.
            ResourceKey = propertyOwner.Name.Substring(propertyOwner.Name.IndexOf('#') + 1);
            ParameterType = GetTheType(typeof(TV));
            // The stored object is unboxed straight to TV, so it must be exactly a TV; a boxed int
            // does not unbox to short.
            currentValue = originalValue = (TV) propertyOwner.Value;
            originalValueText = originalValue.ToString();
            currentValueText = currentValue.ToString();
        }

        public PropertyViewModelGeneric([NotNull] IPropertiesNode propertyOwner, [NotNull] IServiceProvider serviceProvider,
                                        Func<string, string> resolveResource, LockCondition canParameterEditCondition) :
            base(propertyOwner, "Value", serviceProvider, resolveResource, canParameterEditCondition)
        {
            ResourceKey = propertyOwner.Name.Substring(propertyOwner.Name.IndexOf('#') + 1);
            ParameterType = GetTheType(typeof(TV));
            currentValue = originalValue = StructConverter.RestoreType<TV>(propertyOwner);
            originalValueText = originalValue.ToString();
            currentValueText = currentValue.ToString();
        }

        protected PropertyViewModelGeneric([NotNull] IDomainObject propertyOwner, string propertyName, [NotNull] IServiceProvider serviceProvider,
                                        Func<string, string> resolveResource, LockCondition canParameterEditCondition) :
            base(propertyOwner, propertyName, serviceProvider, resolveResource, canParameterEditCondition)
        {
            ResourceKey = propertyName;
            ParameterType = GetTheType(typeof(TV));
            // Here the value is read by reflection from PropertyName on the owner rather than from
            // a description or node.
            RefreshPropertyValue();
        }

        public override object GetValue()
        {
            return Value;
        }

        public string AutomationId { get; set; }

        /// <summary>
        /// Text is compared too because unparsable text leaves currentValue unchanged; e.g.
        /// original 5 with typed "5x" keeps Value at 5 yet counts as dirty.
        /// </summary>
        public override bool IsDirty => !Equals(originalValue, currentValue) || !originalValueText.Equals(currentValueText);

        public virtual TV Value
        {
            get
            {
                return currentValue;
            }
            set
            {
                if (Equals(currentValue, value))
                {
                    return;
                }

                // Dirtiness is sampled before the change, so the event fires only on a transition,
                // not on every edit.
                var wasDirty = IsDirty;

                currentValue = value;
                FirePropertyChanged(() => Value);

                currentValueText = currentValue?.ToString() ?? string.Empty;
                FirePropertyChanged(() => CurrentValueText);
                // A value set directly needs no parsing, so the custom error is cleared.
                RefreshError();

                if (IsDirty != wasDirty)
                {
                    FireIsDirtyChanged();
                }
            }
        }

        public virtual string CurrentValueText
        {
            get
            {
                return currentValueText;
            }

            set
            {
                if (currentValueText.Equals(value))
                {
                    return;
                }

                var wasDirty = IsDirty;

                currentValueText = value;
                FirePropertyChanged(() => CurrentValueText);

                TV convertedValue;
                // On failure the text is kept, Value keeps its last good value and the
                // "InvalidInput" message becomes the custom error.
                if (TryConvert(currentValueText, out convertedValue))
                {
                    currentValue = convertedValue;
                    FirePropertyChanged(() => Value);
                    RefreshError();
                }
                else
                {
                    RefreshError(ResolveResource("InvalidInput"));
                }

                if (IsDirty != wasDirty)
                {
                    FireIsDirtyChanged();
                }
            }
        }

        public override void Save()
        {
            if (!IsDirty)
            {
                return;
            }

            // Owner kinds are tested in this order; a plain domain object is saved by property
            // name, and an owner with neither kind nor a name throws.
            if (PropertyOwner is IPropertyDescription)
            {
                ReadWriteAccessService.Save((IPropertyDescription)PropertyOwner, Value);
            }
            else if (PropertyOwner is IPropertiesNode)
            {
                ReadWriteAccessService.Save((IPropertiesNode)PropertyOwner, Value);
            }
            else if (!string.IsNullOrEmpty(PropertyName))
            {
                ReadWriteAccessService.Save(PropertyOwner, PropertyName, Value);
            }
            else
            {
                throw new InvalidOperationException("Nothing to save");
            }

            // The saved value becomes the baseline and both texts are re-rendered from it, which
            // also replaces pending unparsable text with the saved value's text.
            originalValue = currentValue;
            originalValueText = originalValue.ToString();
            currentValueText = currentValue.ToString();
            FirePropertyChanged(() => IsDirty);

            RaiseIsDirtyChanged();
        }

        public override void Validate(bool informAllContextMembers)
        {
            base.Validate(informAllContextMembers);
            // After validation both Value and CurrentValueText are re-announced so listeners read
            // them again.
            FirePropertyChanged(() => Value);
            FirePropertyChanged(() => CurrentValueText);
        }

        protected void RefreshPropertyValue()
        {
            // A property missing from the owner's interface type throws ArgumentException carrying
            // the property name.
            PropertyInfo pi = PropertyOwner.InterfaceType.Property(PropertyName);
            if (pi == null)
            {
                throw new ArgumentException("Property not found.", PropertyName);
            }
            var value = pi.GetValue(PropertyOwner, null);
            // A null value maps to default(TV), e.g. 0 for int and null for string, and null
            // renders as empty text.
            currentValue = originalValue = (value == null ? default(TV) : (TV)value);
            originalValueText = originalValue?.ToString() ?? string.Empty;
            currentValueText = currentValue?.ToString() ?? string.Empty;
        }

        private static string GetTheType(Type theType)
        {
            // Maps TV to an input category; types not listed, such as bool, byte or enums, get
            // "Default".
            if (theType == typeof(int) || theType == typeof(Int16) || theType == typeof(Int64))
            {
                return "NumericInt";
            }

            if (theType == typeof(uint) || theType == typeof(UInt16) || theType == typeof(UInt64))
            {
                return "NumericUInt";
            }

            if (theType == typeof(double) || theType == typeof(float) || theType == typeof(decimal))
            {
                return "NumericFloat";
            }

            if (theType == typeof(string))
            {
                return "AlphaNumeric";
            }

            return "Default";
        }

        private static bool TryConvert(string valueAsText, out TV convertedValue)
        {
            try
            {
                // Convert.ChangeType parses with the current culture; any exception, including
                // format and overflow errors (e.g. "70000" for short), becomes false with
                // default(TV).
                convertedValue = (TV)Convert.ChangeType(valueAsText, typeof(TV));
                return true;
            }
            catch (Exception)
            {
                convertedValue = default(TV);
                return false;
            }
        }

        private void RefreshError(string newCustomError=null)
        {
            // Events also fire when a context exists, because the context can assign this member a
            // new error in Validate even when the custom error stays the same.
            bool fireChangedEvents = CustomError != newCustomError || ValidationContext != null;
            CustomError = newCustomError;

            if (ValidationContext != null)
            {
                ValidationContext.Validate(this);
            }

            if (fireChangedEvents)
            {
                FirePropertyChanged(() => IsValid);
                FirePropertyChanged(() => Error);
            }
        }

        private void FireIsDirtyChanged()
        {
            RaiseIsDirtyChanged();
            FirePropertyChanged(() => IsDirty);
        }
    }
}
