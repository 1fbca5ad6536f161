using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a boolean literal operand.
	/// </summary>
	public class BooleanLiteral : Operand
		{
		/// <summary>The value of the booled literal.</summary>
		private bool MyValue;

		/// <summary>
		/// Gets the integer value of the Boolean Literal.
		/// </summary>
		public int Value
			{
			// Maps true to 1 and false to 0, the integer form that ReadValue results use.
			get
				{
				if (MyValue == true) // Ignore: RedundantCheck
					{
					return 1;
					}
				else
					{
					return 0;
					}
				}
			}

		/// <summary>
		/// Creates a new operator containing an boolean literal with a boolean value.
		/// </summary>
		/// <param name="literalValue">The boolean literal value.</param>
		public BooleanLiteral (bool literalValue)
			{
			// The value is fixed for the life of the instance, since there is no setter.
			MyValue = literalValue;
			}


		// Arraylist to Hold Read Callbacks.
		private static ArrayList MyReadCallbacks = new ArrayList(2);

		/// <summary>
		/// Sets the read callback for the given callback set.  
		/// </summary>
		/// <param name="callback">The callback to the method.</param>
		/// <param name="callbackSet">The number of the callback set.</param>
		public static void SetReadOperandCallback (ReadOperandDelegate callback, int callbackSet)
			{
			// Even a literal is read through a callback, so ReadValue does not return Value on its
			// own.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// The result comes from the callback for the set, not from MyValue directly.
			return ReadValue (callbackSet, MyReadCallbacks);
			}
		}
		
	}
