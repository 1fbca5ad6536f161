/*
 * Holds one monitored variable's description, value, state, error text and display type, and
 * raises an event when these change. Type combines ModelType, derived from the KRL model by the
 * description's name and path, with the runtime type of Value. Neither the Value setter nor
 * UpdateModelType's absence of a model recomputes it, so callers invoke UpdateType after changing
 * Value. Description, State and Type raise events only on an actual change, while Value raises on
 * every assignment.
 */
using System;
using BelneVel.KrlController.Core.Memory;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	/// <summary>
	///     Represents a single variable which should be monitored.
	/// </summary>
	internal class VariableReference : IVariableReference
	{
		#region Fields

		private VariableState state;
		private VariableType type;
		private object value;
		private VariableDescription description;

		#endregion

		#region Constructors

		/// <summary>
		/// The component is stored as given. A null description throws.
		/// </summary>
		public VariableReference(ISimComponent component, VariableDescription desctiption)
		{
			Component = component;
			Description = desctiption ?? throw new ArgumentNullException(nameof(desctiption));
		}

		#endregion

		#region Events

		public event EventHandler DescriptionChanged;
		public event EventHandler StateChanged;
		public event EventHandler TypeChanged;
		public event EventHandler<ValueChangedEventArgs> ValueChanged;

		#endregion

		#region Implementations of interfaces

		/// <summary>
		///     Gets the owning robot component.
		/// </summary>
		public ISimComponent Component { get; }

		/// <summary>
		///     Gets or sets the description of the variable which should be monitored.
		/// </summary>
		public VariableDescription Description
		{
			get => description;
			set
			{
				// The comparison is by reference, so assigning an equal but distinct instance
				// still raises DescriptionChanged.
				if(ReferenceEquals(description, value))
				{
					return;
				}

				description = value;
				DescriptionChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Setting this raises no event, so listeners see it change only alongside another
		/// property.
		/// </summary>
		public string ErrorDescription { get; set; }

		/// <summary>
		///     Gets or sets the current variable state.
		/// </summary>
		public VariableState State
		{
			get => state;
			set
			{
				if(state == value)
				{
					return;
				}

				state = value;
				StateChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		///     Gets or sets the variable type.
		/// </summary>
		public VariableType Type
		{
			get => type;
			set
			{
				if(type == value)
				{
					return;
				}

				type = value;
				TypeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		///     Gets or sets the variable value provided by the robot controller.
		/// </summary>
		public object Value
		{
			get => value;
			set
			{
				// No equality check is made, so assigning the same value again still raises
				// ValueChanged, with the new value first and the old one second.
				var old = this.value;
				this.value = value;
				ValueChanged?.Invoke(this, new ValueChangedEventArgs(value, old));
			}
		}

		#endregion
		#region Properties

		/// <summary>
		/// Stays null until a non-null model has been applied.
		/// </summary>
		public VariableType? ModelType { get; private set; }

		#endregion

		#region Methods

		public override string ToString() => $"Description: {Description}, State: {State}, Type: {Type}, Value: {Value}, ErrorDescription: {ErrorDescription}";

		public void UpdateModelType(BelneVel.Krl2.Contracts.IKrlModel krlModel)
		{
			// A null model leaves any ModelType from an earlier model in place, and Type is not
			// recomputed.
			if(krlModel is null)
			{
				return;
			}

			ModelType = krlModel.GetTypeFromModel(Description.Name, Description.Path);
			UpdateType();
		}

		public void UpdateType()
		{
			Type = GetVariableType(ModelType, Value);
		}

		/// <summary>
		/// ValueChanged fires with null, and Type is then recomputed from ModelType alone, or
		/// UnknownVariable if ModelType is null.
		/// </summary>
		public void Clear()
		{
			State = VariableState.NotInitialized;
			Value = null;
			ErrorDescription = null;
			UpdateType();
		}

		/// <summary>
		/// Checks run in this order. Null or unrecognised runtime types fall back to defaultValue;
		/// e.g. an Int32 gives NumberVariable and a string gives TextVariable.
		/// </summary>
		private static VariableType GetVariableTypeFromValue(object variableValue, VariableType defaultValue)
		{
			if(variableValue is null)
			{
				return defaultValue;
			}

			if(variableValue is Array)
			{
				return VariableType.ArrayVariable;
			}

			if(variableValue is IStructureValue)
			{
				return VariableType.StructVariable;
			}

			if(variableValue is IEnumValue)
			{
				return VariableType.EnumVariable;
			}

			if(variableValue is string)
			{
				return VariableType.TextVariable;
			}

			if(variableValue is bool)
			{
				return VariableType.BoolVariable;
			}

			if(variableValue is char)
			{
				return VariableType.CharVariable;
			}

			if(IsNumericType(variableValue.GetType()))
			{
				return VariableType.NumberVariable;
			}

			return defaultValue;
		}

		/// <summary>
		/// Signal and Expression from the model are kept whatever the value. Other model types
		/// yield to a recognised runtime type: model NumberVariable with value true gives
		/// BoolVariable, and with a null value it stays NumberVariable.
		/// </summary>
		private static VariableType GetVariableType(VariableType? variableModelType, object variableValue)
		{
			if(!variableModelType.HasValue)
			{
				return GetVariableTypeFromValue(variableValue, VariableType.UnknownVariable);
			}

			switch(variableModelType.Value)
			{
				case VariableType.Signal:
					return VariableType.Signal;
				case VariableType.Expression:
					return VariableType.Expression;
			}

			return GetVariableTypeFromValue(variableValue, variableModelType.Value);
		}

		/// <summary>
		/// Char and Boolean are not listed because GetVariableTypeFromValue handles them first.
		/// </summary>
		private static bool IsNumericType(Type type)
		{
			switch(System.Type.GetTypeCode(type))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.UInt16:
				case TypeCode.UInt32:
				case TypeCode.UInt64:
				case TypeCode.Int16:
				case TypeCode.Int32:
				case TypeCode.Int64:
				case TypeCode.Decimal:
				case TypeCode.Double:
				case TypeCode.Single:
					return true;
				default:
					return false;
			}
		}

		#endregion
	}
}
