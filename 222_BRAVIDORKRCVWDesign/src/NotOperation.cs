using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines the logical-not operator.
	/// </summary>
	public class NotOperation : Operator
		{
		/// <value>Gets the operator's precedence.</value>
		public override int OperatorPrecedence
			{
			// Precedence 1, the same value NotEqualRelation returns.
			get { return 1; }
			}

		/// <summary>
		/// Creates a new <c>NotOperation</c> operator.
		/// </summary>
		public NotOperation()
			{
			}


		/// <summary>
		/// Sets a callback for use with the <c>ReadValue</c> function.
		/// </summary>
		/// <param name="callback">The callback to be executed.</param>
		/// <param name="callbackSet">The Virtual Methodologies Callback Set Number.</param>
		public static void SetReadCallback (ProcessUnaryOperatorDelegate callback, int callbackSet)
			{
			// Make sure that the callbackSet fits within the callback ArrayList. If it
			//	doesn't, add "null" entries until it does.
			if (callbackSet >= MyReadCallbacks.Count)
				{
				// Pads with nulls up to the set index, so registering set 3 on an empty list
				// leaves sets 0 to 2 null. A negative set number skips the padding and makes the
				// indexer below throw.
				for (int i = MyReadCallbacks.Count; i <= callbackSet; ++i)
					{
					MyReadCallbacks.Add (null);
					}
				}

			// A later registration for the same set replaces the earlier one.
			MyReadCallbacks [callbackSet] = callback;
			}


		/// <summary>
		/// This method evaluates the value of the expression.
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// With an unregistered or null set, 0 is returned instead of an exception, so the
			// missing callback reads as false.
			if (callbackSet < MyReadCallbacks.Count)
				{
				if (MyReadCallbacks [callbackSet] != null)
					return ((ProcessUnaryOperatorDelegate)
						(MyReadCallbacks [callbackSet])) (this);
				else
					return 0;
				}
			else
				return 0;
			}



		/// <summary>
		/// This is the unary operator's own list, filled by the padding logic above rather than by
		/// a base helper.
		/// </summary>
		private static ArrayList MyReadCallbacks = new ArrayList(2);
		}
		
	}
