using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines the greater-than-or-equal relation.
	/// </summary>
	public class GreaterThanOrEqualRelation : BinaryOperator
		{
		/// <value>Gets the operator's precedence.</value>
		public override int OperatorPrecedence
			{
			// Same precedence, 6, as the other ordering relations.
			get { return 6; }
			}

		/// <summary>
		/// Creates a new <c>GreaterThanOrEqualRelation</c> operator.
		/// </summary>
		public GreaterThanOrEqualRelation()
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
			// Registers into the greater-or-equal list only.
			BinaryOperator.SetReadOperatorCallback (callback, callbackSet, MyReadCallbacks);
			}


		/// <summary>
		/// This method evaluates the value of the expression.
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// The callback for the set computes the comparison.
			return ReadValue (callbackSet, MyReadCallbacks);
			}



		/// <summary>
		/// Each relation class keeps its own list.
		/// </summary>
		private static ArrayList MyReadCallbacks = new ArrayList(2);
		}
		
	}
