using System;
using System.Diagnostics;
using System.Text;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.DataModel
{
	[DebuggerDisplay("{ToCode()}")]
	internal class Variable : IVariable
    {
        private IKrlType currentType;

        /// <summary>
        /// Currently used modifiers for this variable.
        /// </summary>
        protected VariableModifiers currentModifiers;
        
        /// <summary>
        /// Current value of this variable.
        /// </summary>
        protected object currentValue;
        
        /// <summary>
        /// A clone of the last struct value, kept so later changes to the caller's struct object
        /// are still seen as changes.
        /// </summary>
        private object currentStructValue;

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">The name of the variable.</param>
		public Variable([NotNull] string name)
		{
			Name = name ?? throw new ArgumentNullException(nameof(name));
			IsValid = true;
		}

		/// <summary>
		/// Tells whether the variable is still valid or not.
		/// </summary>
		/// <value>True when variable is valid, otherwise false.</value>
		public bool IsValid { get; internal set; }

		/// <summary>
		/// Determines whether the variable has a value.
		/// </summary>
		/// <returns>Returns <c>true</c> if the variable has a value; otherwise <c>false</c>.</returns>
		public virtual bool HasValue()
		{
			return currentValue != null;
		}

		/// <summary>
		/// Name of the variable.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Type of the variable.
		/// </summary>
		public IKrlType Type => currentType;

        /// <summary>
        /// Value of the variable.
        /// </summary>
        /// <value>Value of the variable.</value>
        public object Value
        {
            get
            {
                EnsureIsValid();
                return GetValue();
            }

            set
            {
                EnsureIsValid();
                if (ChangeValue(value))
                {
                    // Raised only when the value really differs, so an equal assignment does not
                    // rewrite the document.
                    Changed?.Invoke(this, new VariableEventArgs());
                }
            }
        }

        /// <summary>
        /// Change value
        /// </summary>
        /// <param name="newValue">New value</param>
        public void Change<T>(T newValue)
        {
            var stringValue = (object)newValue as string;
            // A string given to an enum variable becomes a KrlEnum, so the type stays an enum and
            // is not turned into a string.
            if (stringValue != null && currentValue is IKrlEnum)
            {
                Change(_ => new KrlEnum(stringValue));
                return;
            }
            Change(_ => newValue);
        }

        /// <summary>
        /// Change all variable data.
        /// </summary>
        /// <param name="value">New value</param>
        /// <param name="modifiers">New modifiers.</param>
        public void Change<T>(T value, VariableModifiers modifiers)
        {
            var stringValue = (object)value as string;
            if (stringValue != null && currentValue is IKrlEnum)
            {
                Change(_ => new KrlEnum(stringValue), _ => modifiers);
                return;
            }
            Change(_ => value, _ => modifiers);
        }

        /// <summary>
		/// Changes all variable data.
		/// </summary>
		/// <param name="valueConverter">Function for changing the value.</param>
		/// <param name="modifiersConverter">Function for changing the modifiers.</param>
		public void Change<T>(Func<object, T> valueConverter, Func<VariableModifiers, VariableModifiers> modifiersConverter)
        {
            if (valueConverter == null)
            {
                throw new ArgumentNullException(nameof(valueConverter));
            }
            if (modifiersConverter == null)
            {
                throw new ArgumentNullException(nameof(modifiersConverter));
            }
            var newValue = valueConverter(Value);
            // If a struct of the same type name comes in, the type is set to that name; otherwise
            // the type follows T, so an object T can change the type.
            var changed = newValue is KrlStruct newStruct
                && string.Equals(newStruct.TypeName, Type?.KrlName, StringComparison.InvariantCultureIgnoreCase)
                ? ChangeType(new KrlType(newStruct.TypeName, typeof(KrlStruct)))
                : ConvertType(typeof(T));
            // Each step runs regardless of the others so every part is applied, and a single event
            // is raised if any changed.
            changed |= ChangeModifiers(modifiersConverter(Modifiers));
            changed |= ChangeValue(newValue);
            if (changed)
            {
                Changed?.Invoke(this, new VariableEventArgs());
            }
        }

        /// <summary>
        /// Changes all variable data.
        /// </summary>
        /// <param name="type">New type.</param>
        /// <param name="valueConverter">Function for changing the value.</param>
        /// <param name="modifiersConverter">Function for changing the modifiers.</param>
        public void Change(IKrlType type, Func<object, object> valueConverter, Func<VariableModifiers, VariableModifiers> modifiersConverter)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (string.IsNullOrWhiteSpace(type.KrlName))
            {
                throw new ArgumentException("The krl name of the specified type must not be null or empty.", nameof(type));
            }
            if (valueConverter == null)
            {
                throw new ArgumentNullException(nameof(valueConverter));
            }
            if (modifiersConverter == null)
            {
                throw new ArgumentNullException(nameof(modifiersConverter));
            }
            
            // The non-short-circuit | makes all three changes run even after the first reports a
            // change.
            if (ChangeType(type) | ChangeModifiers(modifiersConverter(Modifiers)) | ChangeValue(valueConverter(Value)))
            {
                Changed?.Invoke(this, new VariableEventArgs());
            }
        }
        
        /// <summary>
        /// Changes all variable data.
        /// </summary>
        /// <param name="type">New type.</param>
        /// <param name="value">New <see cref="Value"/>.</param>
        /// <param name="modifiers">New <see cref="Modifiers"/>.</param>
        public void Change(IKrlType type, object value, VariableModifiers modifiers)
        {
            Change(type, _ => value, _ => modifiers);
        }

		/// <summary>
		/// Changes the value of the variable.
		/// </summary>
		/// <param name="valueConverter">Function for changing the value of the variable.</param>
		public void Change<T>(Func<object, T> valueConverter)
        {
            Change(valueConverter, _ => currentModifiers);
        }

        /// <summary>
		/// Modifiers of the variable.
		/// </summary>
		public VariableModifiers Modifiers
        {
            get
            {
                return currentModifiers;
            }
            set
            {
                if (ChangeModifiers(value))
                {
                    Changed?.Invoke(this, new VariableEventArgs());
                }
            }
        }

		/// <summary>
		/// Converts the object into a string representation.
		/// </summary>
		/// <returns>String representation of the object.</returns>
		public virtual string ToCode()
		{
			if (Value == null)
			{
				return GetModifierString() + ComputeKrlTypeName() + " " + Name;
			}
            // The cloned struct is preferred, so the code shows the value as it was when stored.
            return GetModifierString() + ComputeKrlTypeName() + " " + Name + " = " + KrlTypeFormatter.ToFormattedString(currentStructValue ?? Value);
        }

		/// <summary>
		/// The <see cref="VariableKind"/> of this variable.
		/// </summary>
		public virtual VariableKind VariableKind => VariableKind.Variable;

		/// <summary>
		/// <see cref="EventHandler" /> which is invoked whenever the variable changed.
		/// </summary>
		public event EventHandler<VariableEventArgs> Changed;

		#region Virtual and internal functions

		internal static string GetModifierString(VariableModifiers modifiers)
		{
			StringBuilder sb = new StringBuilder();
			if ((modifiers & VariableModifiers.Decl) == VariableModifiers.Decl)
			{
				sb.Append("DECL ");
			}
			if ((modifiers & VariableModifiers.Global) == VariableModifiers.Global)
			{
				sb.Append("GLOBAL ");
			}
			if ((modifiers & VariableModifiers.Const) == VariableModifiers.Const)
			{
				sb.Append("CONST ");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Changes modifiers.
		/// </summary>
		/// <param name="modifiers">New <see cref="Modifiers"/>.</param>
		internal virtual bool ChangeModifiers(VariableModifiers modifiers)
		{
			if (currentModifiers == modifiers)
			{
				return false;
			}
			currentModifiers = modifiers;
			return true;
		}

        /// <summary>
        /// Change variable type.
        /// </summary>
        /// <param name="variableType">New type.</param>
        internal virtual bool ChangeType([NotNull] IKrlType variableType)
	    {
	        if (variableType == null)
	        {
	            throw new ArgumentNullException(nameof(variableType));
	        }
	        var hasChanged = currentType == null 
	            || !string.Equals(currentType.KrlName, variableType.KrlName, StringComparison.OrdinalIgnoreCase);
            currentType = variableType;
            return hasChanged;
        }

		/// <summary>
		/// Change value.
		/// </summary>
		/// <param name="value">New value.</param>
		internal virtual bool ChangeValue(object value)
        {
            var structValue = value as IKrlStruct;
            // Structs are compared with the stored clone, because the current value may be the
            // same object the caller has since changed.
            if (AreEqual(structValue != null ? currentStructValue : currentValue, value))
			{
				return false;
			}
            currentValue = value;
            currentStructValue = structValue?.Clone();
            return true;
        }

		#endregion
		#region Private data (internal for Unit test purpose only)

        internal string GetModifierString()
        {
            return GetModifierString(Modifiers);
        }

        internal string ComputeKrlTypeName()
        {
            // Array brackets are stripped, e.g. "INT[,]" becomes "INT".
            return Type.KrlName.TrimEnd('[', ']', ',');
        }
		/// <summary>
		/// Hook for the value retrieval.
		/// </summary>
		/// <returns>Value of the variable.</returns>
		protected virtual object GetValue()
		{
			return currentValue;
		}

        private static bool AreEqual(object oldValue, object newValue)
        {
            if (oldValue is IKrlEnum oldKrlEnum && newValue is IKrlEnum newKrlEnum)
            {
                return string.Equals(oldKrlEnum.Value, newKrlEnum.Value, StringComparison.OrdinalIgnoreCase);
            }
            if (oldValue is IKrlStruct oldKrlStruct && newValue is IKrlStruct newKrlStruct)
            {
                return AreEqual(oldKrlStruct, newKrlStruct);
            }
            return Equals(oldValue, newValue);
        }

        private static bool AreEqual(IKrlStruct oldValue, IKrlStruct newValue)
        {
            // Keys from both sides are checked, so a component set on only one side makes the
            // structs unequal; shared keys are checked twice.
            foreach (var key in JoinKeys())
            {
                if (oldValue.HasInitializedComponent(key))
                {
                    if (!newValue.HasInitializedComponent(key))
                    {
                        return false;
                    }
                }
                else
                {
                    if (newValue.HasInitializedComponent(key))
                    {
                        return false;
                    }
                    continue;
                }
                // Components are compared with the same rules, including nested structs and
                // case-insensitive enums.
                if (!AreEqual(oldValue[key], newValue[key]))
                {
                    return false;
                }
            }
            return true;

            System.Collections.Generic.IEnumerable<string> JoinKeys()
            {
                foreach (var key in oldValue)
                {
                    yield return key.Key;
                }
                foreach (var key in newValue)
                {
                    yield return key.Key;
                }
            }
        }

		private bool ConvertType(Type type)
		{
			return ChangeType(KrlType.FromType(type));
		}

		private void EnsureIsValid()
		{
			if (!IsValid)
			{
				throw new VariableInvalidatedException(Name);
			}
		}

		#endregion		
	}
}
