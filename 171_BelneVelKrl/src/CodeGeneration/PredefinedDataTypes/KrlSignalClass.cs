/*
 * KRL SIGNAL: a signal variable with direction, analog flag, start index and an optional end
 * signal in To. Setting Index also updates IsDefined. The SetValues overloads configure the signal
 * from a type, a direction and either one index or a range. The range overload builds a nested end
 * signal with the same flags.
 */
using System;
using System.Reflection;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
	public class KrlSignalClass : KrlPredefinedTypesClass, IKrlSignal
	{
		private static readonly KrlSignalClass type = new KrlSignalClass();

		private static PropertyInfo[] sortedProperties;

		private bool inValue;
		private bool analog;
		private int index;
        private bool isDefined;
		private KrlSignalClass toValue;

	    public KrlSignalClass(string variableName) : base(variableName)
	    {
	        TypeName = "SIGNAL";
	    }

	    public KrlSignalClass() : base(string.Empty)
	    {
	        TypeName = "SIGNAL";
	    }

	    public static KrlSignalClass Type
		{
			get { return type; }
		}

		public bool In
		{
			get { return inValue; }
			set
			{
				if (value != inValue)
				{
					HasChanged = true;
				}
				inValue = value;
				FireValueChanged();
			}
		}

		public bool Analog
		{
			get { return analog; }
			set
			{
				if (value != analog)
				{
					HasChanged = true;
				}
				analog = value;
				FireValueChanged();
			}
		}

		public int Index
		{
			get { return index; }
			set
			{
				if (value != index)
				{
					HasChanged = true;
				}
				index = value;
				// A positive index marks the signal as defined; zero or a negative index clears
				// the mark. The IsDefined setter can still override it independently.
				isDefined = index > 0;
				FireValueChanged();
			}
		}

		public KrlSignalClass To
		{
			get { return toValue; }
			set
			{
				// This compares references, so assigning a different instance with equal contents
				// counts as a change.
				if (value != toValue)
				{
					HasChanged = true;
				}
				toValue = value;
				FireValueChanged();
			}
		}

	    public bool IsDefined
	    {
	        get { return isDefined; }
	        set { isDefined = value; }
	    }

	    /// <summary>
	    /// Reset leaves every field as it is.
	    /// </summary>
	    public override void Reset()
		{ }

	    public override bool IsTypeOf(KrlVariableBaseClass otherVariable)
	    {
	        var otherStruct = otherVariable as KrlSignalClass;
	        return otherStruct != null;
	    }

	    public override PropertyInfo[] GetProperties()
		{
			if (sortedProperties != null)
			{
				return sortedProperties;
			}

			// DeclaredOnly limits the list to the five public properties declared here, and it is
			// cached for all instances.
			sortedProperties = typeof(KrlSignalClass).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance);
			return sortedProperties;
		}

		public void SetValues(SignalType signalType, SignalDirection signalDirection, int startIndex)
		{
			Index = startIndex;
			// The flags are only ever switched on here. A signal already set as analog or input
			// keeps that flag.
			if (signalType == SignalType.Analog)
			{
				Analog = true;
			}
			if (signalDirection == SignalDirection.In)
			{
				In = true;
			}
		}

		public void SetValues(SignalType signalType, SignalDirection signalDirection, int startIndex, int endIndex)
		{
			SetValues(signalType, signalDirection, startIndex);
			// Each call creates a new end signal. For example, (Analog, In, 1, 8) gives Index 1
			// and To.Index 8, and both signals are analog inputs.
			To = new KrlSignalClass {Index = endIndex};
			if (signalType == SignalType.Analog)
			{
				To.Analog = true;
			}
			if (signalDirection == SignalDirection.In)
			{
				To.In = true;
			}
		}
	}
}
