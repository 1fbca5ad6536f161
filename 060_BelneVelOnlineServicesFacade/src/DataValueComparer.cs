/*
 * Decides whether two DataValue instances hold the same data. AreEqual first handles nulls, then
 * the Exists and IsAvailable flags, then CurrentValue and its Value. It then picks a comparison by
 * the runtime type of the left value: ComplexType values are compared element by element and
 * recursively, recognized arrays and strings go through CompareEnumerable and CompareArrays, and
 * any other value uses Object.Equals. An enumerable type not on the recognized list always
 * compares as unequal.
 */
using System;
using System.Collections;
using System.Linq;

using BelneVel.Contracts.DataAccess;

using JetBrains.Annotations;

namespace BelneVel.OnlineServicesFacade
{
	/// <summary> Compares <see cref="DataValue"/> with each other. </summary>
	public class DataValueComparer
	{
		#region Public methods

		/// <summary>
		/// The same null rule holds at each level: two nulls are equal, and exactly one null is
		/// unequal. For example, if both values are the boxed int 5, the value is neither a
		/// ComplexType nor enumerable, so Equals(5, 5) returns true.
		/// </summary>
		public static bool AreEqual([CanBeNull] DataValue left, [CanBeNull] DataValue right)
		{
			if (left == null)
			{
				return right == null;
			}
			if (right == null)
			{
				return false;
			}
			if (!Equals(left.Exists, right.Exists))
			{
				return false;
			}
			if (!Equals(left.IsAvailable, right.IsAvailable))
			{
				return false;
			}
			if (left.CurrentValue == null)
			{
				return right.CurrentValue == null;
			}
			if (right.CurrentValue == null)
			{
				return false;
			}
			if (left.CurrentValue.Value == null)
			{
				return right.CurrentValue.Value == null;
			}
			if (right.CurrentValue.Value == null)
			{
				return false;
			}
			// ComplexType is tested before IEnumerable, so a complex left value never reaches the
			// enumerable path. A right value that is not a ComplexType becomes null here and is
			// rejected in ComplexTypesAreEqual.
			ComplexType leftAsComplexType = left.CurrentValue.Value as ComplexType;
			if (leftAsComplexType != null)
			{
				return ComplexTypesAreEqual(leftAsComplexType, right.CurrentValue.Value as ComplexType);
			}
			// Strings implement IEnumerable, so string values take the CompareEnumerable path,
			// where they are compared with string.Equals.
			IEnumerable leftAsEnumerable = left.CurrentValue.Value as IEnumerable;
			if (leftAsEnumerable == null)
			{
				return Equals(left.CurrentValue.Value, right.CurrentValue.Value);
			}
			return CompareEnumerable(leftAsEnumerable, right.CurrentValue.Value as IEnumerable);
		}


		/// <summary>
		/// The comparison is positional. The elements must match in count, then pairwise in name
		/// and order, so the same elements in a different order are unequal. Each element value is
		/// first tried with Equals; only when that fails and both sides are ComplexType does the
		/// method recurse.
		/// </summary>
		private static bool ComplexTypesAreEqual([CanBeNull] ComplexType left, [CanBeNull] ComplexType right)
		{
			if (right == null)
			{
				return false;
			}
			if (left.Elements.Length != right.Elements.Length)
			{
				return false;
			}
			for (int i = 0; i < left.Elements.Length; i++)
			{
				ComplexTypeElement leftElement = left.Elements[i];
				ComplexTypeElement rightElement = right.Elements[i];
				if (!leftElement.Name.Equals(rightElement.Name))
				{
					return false;
				}
				if (!leftElement.Element.Equals(rightElement.Element))
				{
					ComplexType leftElementAsComplexType = leftElement.Element as ComplexType;
					if (leftElementAsComplexType != null)
					{
						ComplexType rightElementAsComplexType = rightElement.Element as ComplexType;
						if (rightElementAsComplexType != null)
						{
							if (ComplexTypesAreEqual(leftElementAsComplexType, rightElementAsComplexType))
							{
								continue;
							}
						}
					}
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Only the listed types are recognized. The right side is cast with as, so a right value
		/// of a different type becomes null and the result is false: an int[] left against a
		/// double[] right gives false. An unlisted enumerable, such as a List&lt;int&gt;, also
		/// reaches the final false.
		/// </summary>
		private static bool CompareEnumerable(IEnumerable left, IEnumerable right)
		{
			var leftAsString = left as string;
			if (leftAsString != null)
			{
				var rightAsString = right as string;
				return leftAsString.Equals(rightAsString);
			}
			var leftAsIntArray = left as int[];
			if (leftAsIntArray != null)
			{
				var rightAsIntArray = right as int[];
				return CompareArrays(leftAsIntArray, rightAsIntArray);
			}
			var leftAsDoubleArray = left as double[];
			if (leftAsDoubleArray != null)
			{
				var rightAsDoubleArray = right as double[];
				return CompareArrays(leftAsDoubleArray, rightAsDoubleArray);
			}
			var leftAsStringArray = left as string[];
			if (leftAsStringArray != null)
			{
				var rightAsStringArray = right as string[];
				return CompareArrays(leftAsStringArray, rightAsStringArray);
			}
			var leftAsBoolArray = left as bool[];
			if (leftAsBoolArray != null)
			{
				var rightAsBoolArray = right as bool[];
				return CompareArrays(leftAsBoolArray, rightAsBoolArray);
			}
			var leftAsCharArray = left as char[];
			if (leftAsCharArray != null)
			{
				var rightAsCharArray = right as char[];
				return CompareArrays(leftAsCharArray, rightAsCharArray);
			}
			var leftAsByteArray = left as byte[];
			if (leftAsByteArray != null)
			{
				var rightAsByteArray = right as byte[];
				return CompareArrays(leftAsByteArray, rightAsByteArray);
			}
			var leftAsComplexTypeArray = left as ComplexType[];
			if (leftAsComplexTypeArray != null)
			{
				var rightAsComplexTypeArray = right as ComplexType[];
				return CompareArrays(leftAsComplexTypeArray, rightAsComplexTypeArray);
			}
			return false;
		}


		/// <summary>
		/// A null right array or a length mismatch gives false. ComplexType arrays are compared
		/// element by element through ComplexTypesAreEqual, so nested structure is checked. Every
		/// other element type uses SequenceEqual with the default equality comparer.
		/// </summary>
		private static bool CompareArrays<T>([NotNull] T[] leftArray, [CanBeNull] T[] rightArray)
		{
			if ((rightArray == null) || (leftArray.Length != rightArray.Length))
			{
				return false;
			}
			// The casts through object are needed because T is an unconstrained generic parameter
			// and cannot be type-tested or converted directly.
			if ((object)rightArray is ComplexType[])
			{
				for (int i = 0; i < leftArray.Length; i++)
				{
					ComplexType leftElement = (object)leftArray[i] as ComplexType;
					ComplexType rightElement = (object)rightArray[i] as ComplexType;
					if (!ComplexTypesAreEqual(leftElement, rightElement))
					{
						return false;
					}
				}
				return true;
			}
			return leftArray.SequenceEqual(rightArray);
		}
		#endregion
	}
}
