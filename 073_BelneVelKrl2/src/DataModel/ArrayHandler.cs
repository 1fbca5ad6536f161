using System;
using System.Linq;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Walks arrays in row order and reports KRL positions, which are one-based.
    /// </summary>
    internal static class ArrayHandler
    {
        /// <summary>Determines the array dimensions.</summary>
        /// <param name="array">The array.</param>
        public static int[] ComputeDimensions(Array array)
        {
            int[] dimensions = new int[array.Rank];
            for (int i = 0; i < array.Rank; i++)
            {
                dimensions[i] = array.GetLength(i);
            }

            return dimensions;
        }

        /// <summary>Iterates the given array and executes a callback on every index.</summary>
        /// <param name="arrayToIterate">The array to iterate.</param>
        /// <param name="callback">The method that will be called on each array index.</param>
        public static Array Iterate(Array arrayToIterate, Action<int[], object> callback)
        {
            int[] dimensions = ComputeDimensions(arrayToIterate);
            int[] position = new int[dimensions.Length];

            // The first element is visited before the loop because IncrementPosition moves before
            // it reports. An array with a zero-length dimension has no elements to visit.
            if (arrayToIterate.Length == 0)
                return arrayToIterate;

            callback(ToKrlPosition(position), arrayToIterate.GetValue(position));

            while (IncrementPosition(position, dimensions))
            {
                callback(ToKrlPosition(position), arrayToIterate.GetValue(position));
            }

            return arrayToIterate;
        }

        /// <summary>Fills an array with values.</summary>
        /// <param name="memberType">The member type.</param>
        /// <param name="dimensions">The dimensions of the array.</param>
        /// <param name="callback">Method that will be used to get the value for each index.</param>
        /// <returns>Array.</returns>
        public static Array Fill(Type memberType, int[] dimensions, Func<int[], object> callback)
        {
            Array arrayToFill = Array.CreateInstance(memberType, dimensions);

            int[] position = new int[dimensions.Length];

            // The callback receives one-based positions, while SetValue takes the zero-based
            // position.
            object value = callback(ToKrlPosition(position));
            arrayToFill.SetValue(value, position);

            while (IncrementPosition(position, dimensions))
            {
                value = callback(ToKrlPosition(position));
                arrayToFill.SetValue(value, position);
            }

            return arrayToFill;
        }

        /// <summary>
        /// Converts .NET zero-based indices to KRL one-based ones, for example [0,2] becomes [1,3].
        /// </summary>
        private static int[] ToKrlPosition(int[] position)
        {
            return position.Select(x => x + 1).ToArray();
        }

        /// <summary>Increments the position to iterate on.</summary>
        /// <param name="position">The position.</param>
        /// <param name="dimensions">The maximum position.</param>
        private static bool IncrementPosition(int[] position, int[] dimensions)
        {
            int i;
            // The last index changes fastest: with dimensions {2,3}, [0,2] is followed by [1,0].
            for (i = dimensions.Length - 1; i >= 0; i--)
            {
                if (position[i] != dimensions[i] - 1)
                    break;

                position[i] = 0;
            }

            // Every index wrapped to zero, which means the last element has been passed.
            if (i < 0)
                return false;

            position[i]++;
            return true;
        }
    }
}
