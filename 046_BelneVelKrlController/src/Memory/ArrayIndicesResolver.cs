/*
 * Enumerates every index tuple of an array of any rank in row-major order, and handles dimensions
 * whose lower bound is not zero. GetAllIndices drives a private resolver through MoveNext, which
 * calls IncArray to step the last dimension and carry any overflow into earlier dimensions, like
 * an odometer. The indices buffer is the shared state: it is changed in place on each step.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KrlController.Memory
{
    /// <summary>
    /// Helper class to iterate an array with nested for loops which can consider arrays with custom lower index values.
    /// </summary>
    public sealed class ArrayIndicesResolver
    {
        private readonly Array array;

        private readonly int endIndex;

        private readonly int[] indices;

        private int index;

        private bool complete;

        private ArrayIndicesResolver(Array array)
        {
            this.array = array;
            index = -1;
            endIndex = index + array.Length;
            indices = new int[array.Rank];
            int arrayLength = 1;
            for (int i = 0; i < array.Rank; i++)
            {
                // Each dimension starts at its own lower bound, so an array declared from 1 to 8
                // is walked from 1 and not from 0.
                indices[i] = array.GetLowerBound(i);
                arrayLength *= array.GetLength(i);
            }

            // Starting one below the first position in the last dimension lets the first IncArray
            // call land exactly on the lower bounds.
            indices[indices.Length - 1]--;
            // Any zero-length dimension makes the product zero, so the iteration yields nothing at
            // all.
            complete = arrayLength == 0;
        }

        /// <summary>
        /// Iterates over all array indices.
        /// </summary>
        /// <param name="array">The array.</param>
        public static IEnumerable<int[]> GetAllIndices(Array array)
        {
            var resolver = new ArrayIndicesResolver(array);
            while (resolver.MoveNext())
            {
                // The same buffer is yielded every time and overwritten on the next step, so a
                // caller that keeps a tuple must copy it.
                yield return resolver.indices;
            }
        }

        private void IncArray()
        {
            int rank = array.Rank;
            indices[rank - 1]++;
            for (int i = rank - 1; i >= 0; i--)
            {
                if (indices[i] <= array.GetUpperBound(i))
                {
                    continue;
                }

                if (i == 0)
                {
                    complete = true;
                    break;
                }

                // Example for a 2x2 array with lower bounds 0: [0,2] overflows, resets to [0,0]
                // and then becomes [1,0]; later [1,2] leads to [2,0], which overflows dimension 0
                // and ends the walk.
                for (int j = i; j < rank; j++)
                {
                    indices[j] = array.GetLowerBound(j);
                }

                indices[i - 1]++;
            }
        }

        private bool MoveNext()
        {
            if (complete)
            {
                index = endIndex;
                return false;
            }

            index++;
            IncArray();
            return !complete;
        }
    }
}
