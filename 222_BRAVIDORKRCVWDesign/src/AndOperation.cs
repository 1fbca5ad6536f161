using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines the logical-and operator.
	/// </summary>
	public class AndOperation : BinaryOperator
		{
		/// <value>Gets the operator's precedence.</value>
		public override int OperatorPrecedence
			{
			// AND returns 4 and OR returns 5, while the relations return 6, so how operators are
			// grouped depends on how the parser compares these numbers.
			get { return 4; }
			}

		/// <summary>
		/// Creates a new and operator. 
		/// </summary>
		public AndOperation()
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
			// The list is private to AndOperation, so each operator class needs its own
			// registration per set.
			BinaryOperator.SetReadOperatorCallback (callback, callbackSet, MyReadCallbacks);
			}


		/// <summary>
		/// This method evaluates the value of the expression.
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// The callback computes the result; this class does no logic itself.
			return ReadValue (callbackSet, MyReadCallbacks);
			}


		/// <summary>
		/// Created with capacity 2, but it grows as sets are registered.
		/// </summary>
		private static ArrayList MyReadCallbacks = new ArrayList(2);
		}
		
	}
