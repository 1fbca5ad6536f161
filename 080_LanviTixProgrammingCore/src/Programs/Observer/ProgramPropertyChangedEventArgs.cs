/*
 * Extends ProgramEventArgs with the change type, the property and its previous value for a program
 * property change.
 */
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Programs.Observer
{
	public class ProgramPropertyChangedEventArgs : ProgramEventArgs
	{
		public ProgramPropertyChangedEventArgs(IProgram program, PropertyChangeType changeType, IProperty property, object oldValue)
			: base(program)
		{
			ChangeType = changeType;
			Property = property;
			OldValue = oldValue;
		}
		
		public PropertyChangeType ChangeType { get; }
		public IProperty Property { get; }
		public object OldValue { get; }
		
		/// <summary>
		/// The text shows the program, the change type and the property, but not OldValue.
		/// </summary>
		public override string ToString()
		{
			return $"Program: {Program}, ChangeType: {ChangeType}, Property: {Property}";
		}
	}
}
