using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines the greater-than relation.
	/// </summary>
	public class GreaterThanRelation : BinaryOperator
		{
		/// <value>Gets the operator's precedence.</value>
		public override int OperatorPrecedence
			{
			// All the ordering relations and equality share precedence 6, so they rank alike among
			// themselves.
			get { return 6; }
			}

		/// <summary>
		/// Creates a new <c>GreaterThanRelation</c> operator.
		/// </summary>
		public GreaterThanRelation()
			{
			}


		/// <summary>
		/// Concrete <c>TreeNode</c> classes that use callback methods in a <c>VMCore</c>
		/// processing scheme must override this method as follows:
		/// <code>
		/// private static ArrayList MyReadCallbacks = new ArrayList(2);
		/// public static void SetReadCallback (ProcessOperatorDelegate callback, int callbackSet)
		///		{
		///		BinaryOperator.SetReadOperatorCallback (callback, callbackSet, MyReadCallbacks);
		///		}
		/// </code>
		/// This method sets a callback for use with the <c>ReadValue</c> function.
		/// </summary>
		/// <param name="callback">The callback to be executed.</param>
		/// <param name="callbackSet">The Virtual Methodologies Callback Set Number.</param>
		public static void SetReadCallback (ProcessOperatorDelegate callback, int callbackSet)
			{
			// Registers into the greater-than list only.
			BinaryOperator.SetReadOperatorCallback (callback, callbackSet, MyReadCallbacks);
			}


		/// <summary>
		/// This method evaluates the value of the expression.
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// The comparison result comes entirely from the registered callback.
			return ReadValue (callbackSet, MyReadCallbacks);
			}



		/// <summary>
		/// Static and shared across all instances of this class.
		/// </summary>
		private static ArrayList MyReadCallbacks = new ArrayList(2);
		}
		
	}
