using System;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// ElementOperand is a base class for all array elements (Inputs, Outputs, ...)
	/// </summary>
	public abstract class ElementOperand : Operand
	{
		/// <summary>
		/// Index of this element
		/// </summary>
		public readonly ushort Index;
		/// <summary>
		/// The smallest allowed index number
		/// </summary>
		public const int MinIndex=1;

		/// <summary>
		/// Constructor. Sets Index member variable.
		/// </summary>
		/// <param name="indexNumber">Index value for this element</param>
		public ElementOperand(ushort indexNumber)
		{
			// Assign values
			Index=indexNumber;
		}
	}
}
