using System;

namespace BelneVel.Krl2.DataModel
{
	/// <summary>
	/// Event arguments for <see cref="IVariable.Changed" /> events.
	/// </summary>
	internal class VariableEventArgs : EventArgs
	{
	}
}
