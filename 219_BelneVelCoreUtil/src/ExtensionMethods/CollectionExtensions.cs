/*
 * Adds two collection helpers. GetRange validates its bounds immediately, then lazily yields an
 * inclusive slice of an IList. SequenceEqualsTo compares two byte arrays by pinning both and
 * reading eight bytes at a time. It hands the leftover zero to seven bytes to CheckRemainingBytes,
 * which compares them as at most one int, one short and one byte.
 */
namespace BelneVel.CoreUtil.ExtensionMethods
{
    using System;
    using System.Collections.Generic;

    using JetBrains.Annotations;

    public static class CollectionExtensions
    {
        /// <summary>
        /// Returns the items from firstIndex through lastIndex, both inclusive. For a list of 5,
        /// GetRange(1, 3) yields the items at 1, 2 and 3.
        /// </summary>
        [NotNull]
        public static IEnumerable<T> GetRange<T>([NotNull] this IList<T> array, int firstIndex, int lastIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            var count = array.Count;
            // An empty list fails here for any index, since no index is below a count of 0.
            if (firstIndex < 0 || firstIndex >= count)
            {
                throw new ArgumentOutOfRangeException(nameof(firstIndex), "The firstIndex must not be negative and must be less than the size of the collection.");
            }

            if (lastIndex < 0 || lastIndex >= count)
            {
                throw new ArgumentOutOfRangeException(nameof(lastIndex), "The lastIndex must not be negative and must be less than the size of the collection.");
            }

            // Equal indexes are allowed and yield a single item.
            if (firstIndex > lastIndex)
            {
                throw new ArgumentException("The 'firstIndex' must be less than or equal to 'lastIndex'.");
            }

            // The checks above run at call time because only the local iterator is deferred. A
            // yield in this method itself would delay the exceptions until the first enumeration.
            return GetRangeIterator();

            // Local function
            IEnumerable<T> GetRangeIterator()
            {
                // Items are read from the list only while the result is enumerated, not when
                // GetRange is called.
                for (var currentIndex = firstIndex; currentIndex <= lastIndex; currentIndex++)
                {
                    yield return array[currentIndex];
                }
            }
        }

        /// <summary>
        /// Determines whether two arrays contain the same elements.
        /// In contrast to LINQ's Enumerable.SequenceEquals extension-method which compares
        /// element per element in a loop, this method makes use of pointer-arithmetics and
        /// is therefore as fast as any allocation free implementation could ever be.
        /// </summary>
        /// <param name="thisArray">Array with bytes to check.</param>
        /// <param name="anotherArray">Another array with bytes to check.</param>
        /// <returns>True if both arrays contain the same elements, false if they are not equal.</returns>
        public static unsafe bool SequenceEqualsTo([NotNull] this byte[] thisArray, [NotNull] byte[] anotherArray)
        {
            if (thisArray == null)
            {
                throw new ArgumentNullException(nameof(thisArray));
            }

            if (anotherArray == null)
            {
                throw new ArgumentNullException(nameof(anotherArray));
            }

            int length = thisArray.Length;
            // Different lengths settle the answer without reading the contents.
            if (length != anotherArray.Length)
            {
                return false;
            }

            // The same array object is equal to itself, so pinning is skipped.
            if (thisArray == anotherArray)
            {
                return true;
            }

            // Two empty arrays are equal. Returning here also avoids pinning empty arrays, which
            // yields null pointers.
            if (length == 0)
            {
                return true;
            }

            // For length 13 this gives one long compare covering bytes 0 to 7, leaving 5 bytes for
            // CheckRemainingBytes.
            var numberLongCompares = length / 8;
            // fixed pins both arrays so the garbage collector cannot move them while raw pointers
            // are in use.
            fixed (byte* pointerToThisArray = thisArray, pointerToAnotherArray = anotherArray)
            {
                var longCompareThisArray = pointerToThisArray;
                var longCompareAnotherArray = pointerToAnotherArray;

                for (var index = 0; index < numberLongCompares; index++)
                {
                    if (*(long*)longCompareThisArray != *(long*)longCompareAnotherArray)
                    {
                        return false;
                    }

                    // Both pointers advance by the 8 bytes just compared, so after the loop they
                    // point at the first unchecked byte.
                    longCompareThisArray += 8;
                    longCompareAnotherArray += 8;
                }

                if (!CheckRemainingBytes(length, longCompareThisArray, longCompareAnotherArray))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The low three bits of length equal length modulo 8, which is the number of bytes left
        /// after the long loop. Each set bit selects one compare of that width: 4, then 2, then 1.
        /// Continuing the example, a remainder of 5 (binary 101) does an int compare, then a byte
        /// compare, and no short compare.
        /// </summary>
        private static unsafe bool CheckRemainingBytes(int length, byte* pointerToArray1, byte* pointerToArray2)
        {
            if ((length & 0b0000_0100) != 0)
            {
                if (*(int*)pointerToArray1 != *(int*)pointerToArray2)
                {
                    return false;
                }

                // Pointers move only after a compare, so the next width starts at the next
                // unchecked byte.
                pointerToArray1 += 4;
                pointerToArray2 += 4;
            }

            if ((length & 0b0000_0010) != 0)
            {
                if (*(short*)pointerToArray1 != *(short*)pointerToArray2)
                {
                    return false;
                }

                pointerToArray1 += 2;
                pointerToArray2 += 2;
            }

            if ((length & 0b0000_0001) != 0)
            {
                if (*pointerToArray1 != *pointerToArray2)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
