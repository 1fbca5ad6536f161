/*
 * Internal holder for one structure component: its data type, debug text, initialization flag, a
 * settable change callback, and get and set of the value.
 */
using System;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory
{
	internal interface IStructureComponentValue
	{
		IKrlDataType DataType { get; }

		string DebugInfo { get; }

		bool IsInitialized { get; }

		Action OnValueChanged { get; set; }

		object GetValue();

		void SetValue(object newValue);
	}
}
